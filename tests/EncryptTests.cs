/*
 * Tests Encrypt.File on CSV and AQD inputs, and CsvParser.Split. Each test makes its own folder
 * with NewFolder, writes input lines, writes settings.xml through Settings, runs
 * Encrypt.File(input, output, settings) and compares the output lines. Expected values come from
 * Cipher rather than from Encrypt. The key and IV are fixed, so equal plaintexts give equal
 * ciphertexts, and both the map and the output checks rely on that.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Evmeria.Framework.Encryption;
using Evmeria.Framework.Text;
using Xunit;

namespace Security.Tests
{
    public class EncryptTests
    {
        /// <summary>
        /// 32 ASCII characters give Cipher a 32-byte AES key; the settings carry the same text, and
        /// Form1Tests reuses it.
        /// </summary>
        internal const string Key = "0123456789abcdef0123456789abcdef";

        internal static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call yields a new, empty
            // folder and tests never see each other's files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>AES-256-CBC with the library's IV, as hex without zero padding.</summary>
        internal static string Cipher(string plaintext)
        {
            using (RijndaelManaged aes = new RijndaelManaged())
            {
                aes.Key = Encoding.ASCII.GetBytes(Key);
                aes.IV = Encoding.ASCII.GetBytes("lkjiouasdflkjuke");
                byte[] bytes = Encoding.UTF8.GetBytes(plaintext);
                byte[] result = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
                // Each byte is formatted alone with no width, so 0x0A becomes "A" and 0xFF becomes
                // "FF"; expected strings must be built the same way to match.
                return string.Concat(result.Select(b => b.ToString("X")));
            }
        }

        static string Settings(string folder, string group)
        {
            string name = Path.Combine(folder, "settings.xml");
            File.WriteAllText(name, "<apfEncryption xmlns=\"http://services.example/encryption\">" + group + "</apfEncryption>");
            return name;
        }

        static string CsvGroup(string file, string body)
        {
            return "<encryptCsv fileName=\"" + file + "\"><key>" + Key + "</key>" + body + "</encryptCsv>";
        }

        [Fact]
        public void CsvByNameEncryptsChosenColumnLeavesQuotedFieldsAndWritesMap()
        {
            string folder = NewFolder();
            string csv = Path.Combine(folder, "people.csv");
            File.WriteAllLines(csv, new[] { "Name,City,Note", "Smith,\"Leeds, UK\",a", "Jones,York,b", "Smith,Hull,c" });
            // Neither the map folder nor the out folder exists yet, so this test also needs
            // Encrypt.File to create them.
            string map = Path.Combine(folder, "map", "map.txt");
            string settings = Settings(folder, CsvGroup(csv, "<mapFilename>" + map + "</mapFilename><firstRow>0</firstRow>"
                + "<encryptFieldsByName><field>Name</field></encryptFieldsByName>"));
            string output = Path.Combine(folder, "out", "people.txt");

            new Encrypt().File(csv, output, settings);

            // The header stays as written while its names pick the column; both Smith rows get the
            // same ciphertext, and the quoted field holding a comma survives intact.
            Assert.Equal(new[] { "Name,City,Note", Cipher("Smith") + ",\"Leeds, UK\",a", Cipher("Jones") + ",York,b", Cipher("Smith") + ",Hull,c" },
                File.ReadAllLines(output));
            // The map has a header and one line per distinct plaintext: Smith appears twice in the
            // input but only once here.
            Assert.Equal(new[] { "ciphertext,plaintext", Cipher("Smith") + ",Smith", Cipher("Jones") + ",Jones" }, File.ReadAllLines(map));
        }

        [Fact]
        public void CsvByIndexEncryptsFromTheFirstRowGiven()
        {
            string folder = NewFolder();
            string csv = Path.Combine(folder, "data.csv");
            // With firstRow 1 the first line is copied untouched, and the row "3" has no column 1,
            // so it is also left as it is.
            File.WriteAllLines(csv, new[] { "exported today", "1,Smith", "2,Jones", "3" });
            string settings = Settings(folder, CsvGroup(csv, "<firstRow>1</firstRow><encryptFieldsByIndex><field>1</field></encryptFieldsByIndex>"));
            // The relative output name "data.txt" resolves against this process-wide current
            // directory.
            Environment.CurrentDirectory = folder;

            new Encrypt().File(csv, "data.txt", settings);

            Assert.Equal(new[] { "exported today", "1," + Cipher("Smith"), "2," + Cipher("Jones"), "3" }, File.ReadAllLines(Path.Combine(folder, "data.txt")));
        }

        [Fact]
        public void ChangedKeyAfterFirstRunIsRefused()
        {
            string folder = NewFolder();
            string csv = Path.Combine(folder, "data.csv");
            File.WriteAllLines(csv, new[] { "Smith" });
            string settings = Settings(folder, CsvGroup(csv, "<encryptFieldsByIndex><field>0</field></encryptFieldsByIndex>"));
            string output = Path.Combine(folder, "data.txt");

            new Encrypt().File(csv, output, settings);
            // The first run writes a checkString into the settings file itself; the second run
            // with unchanged settings passes that check.
            Assert.Contains("<checkString>", File.ReadAllText(settings));
            new Encrypt().File(csv, output, settings);
            // Upper-casing the hex letters changes the key bytes, so the stored checkString no
            // longer matches and the third run throws.
            File.WriteAllText(settings, File.ReadAllText(settings).Replace(Key, Key.ToUpper()));

            InvalidOperationException ex = Assert.Throws<InvalidOperationException>(() => new Encrypt().File(csv, output, settings));
            Assert.Equal("Encryption settings have changed since last run.", ex.Message);
        }

        [Fact]
        public void EventsAreRaisedAndClearingContinueStopsTheRunWithoutOutput()
        {
            string folder = NewFolder();
            string csv = Path.Combine(folder, "data.csv");
            File.WriteAllLines(csv, new[] { "a", "b", "c" });
            string settings = Settings(folder, CsvGroup(csv, "<encryptFieldsByIndex><field>0</field></encryptFieldsByIndex>"));
            string output = Path.Combine(folder, "data.txt");
            int before = 0, beforeBlock = 0, afterBlock = 0, after = 0;
            Encrypt encrypt = new Encrypt();
            encrypt.BeforeEncrypt += (object sender, ref bool go) => before++;
            encrypt.BeforeEncryptBlock += (object sender, ref bool go) => beforeBlock++;
            // Setting go to false stops the run. The first call gives 1 < 2, which is true, and
            // the second gives 2 < 2, which is false. So two blocks run, AfterEncrypt never fires
            // and no output file is left.
            encrypt.AfterEncryptBlock += (object sender, ref bool go) => go = ++afterBlock < 2;
            encrypt.AfterEncrypt += (object sender, ref bool go) => after++;

            encrypt.File(csv, output, settings);

            Assert.Equal(new[] { 1, 2, 2, 0 }, new[] { before, beforeBlock, afterBlock, after });
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void AqdEncryptsTheNamedFieldValuesOnly()
        {
            string folder = NewFolder();
            string aqd = Path.Combine(folder, "data.aqd");
            // NameType begins with Name but must stay plain, so matching is on the whole field
            // name; the Header line is copied unchanged.
            File.WriteAllLines(aqd, new[] { "<F FieldName=\"Name\" Value=\"Smith\"/><F FieldName=\"City\" Value=\"Leeds\"/><F FieldName=\"NameType\" Value=\"Given\"/>", "<Header Version=\"1\"/>" });
            string settings = Settings(folder, "<encryptAqd fileName=\"" + aqd + "\"><key>" + Key + "</key>"
                + "<encryptFields><field>Name</field></encryptFields></encryptAqd>");
            string output = Path.Combine(folder, "data.txt");

            new Encrypt().File(aqd, output, settings);

            Assert.Equal(new[] { "<F FieldName=\"Name\" Value=\"" + Cipher("Smith") + "\"/><F FieldName=\"City\" Value=\"Leeds\"/><F FieldName=\"NameType\" Value=\"Given\"/>", "<Header Version=\"1\"/>" },
                File.ReadAllLines(output));
        }

        [Fact]
        public void CsvParserSplitsOnlyAtUnquotedCommas()
        {
            // Each quote flips the quoted state, so the doubled quotes in "b, ""c""" keep it
            // quoted across the inner comma; ",," yields an empty field, and "," alone yields two.
            Assert.Equal(new[] { "a", "\"b, \"\"c\"\"\"", "", "d" }, CsvParser.Split("a,\"b, \"\"c\"\"\",,d"));
            Assert.Equal(new[] { "", "" }, CsvParser.Split(","));
        }
    }
}
