namespace Evmeria.Framework.Messaging
{
    using System;
    using System.IO;
    using System.Text;

    public static class XmlSerializer
    {
        /// <summary>
        /// Declares utf-8 rather than a StringWriter's utf-16, since the text is written to file
        /// as UTF-8 and read back by an XmlTextReader.
        /// </summary>
        private class Utf8StringWriter : StringWriter
        {
            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }
        }

        public static string Serialize(object value)
        {
            using (StringWriter writer = new Utf8StringWriter())
            {
                new System.Xml.Serialization.XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static object Deserialize(string xml, Type type)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return new System.Xml.Serialization.XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
