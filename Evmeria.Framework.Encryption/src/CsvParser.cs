namespace Evmeria.Framework.Text
{
    using System.Collections.Generic;

    public static class CsvParser
    {
        /// <summary>
        /// Splits a CSV line at its commas, except those inside double quotes. Each field is
        /// returned as written, quotes included, so joining the fields with "," gives the line back.
        /// </summary>
        public static string[] Split(string line)
        {
            List<string> fields = new List<string>();
            bool quoted = false;
            int start = 0;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ',' && !quoted)
                {
                    fields.Add(line.Substring(start, i - start));
                    start = i + 1;
                }
            }
            fields.Add(line.Substring(start));
            return fields.ToArray();
        }
    }
}
