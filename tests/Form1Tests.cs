/*
 * Drives Form1 in process by reflection. Get reads private fields by name, and Call invokes
 * private methods and event handlers directly with a null sender. Helpers copy user steps such as
 * typing a CSV path and leaving the field. Each test shows a new form inside using so it is
 * disposed, builds a CSV in a fresh temp folder, and checks controls, error messages, saved
 * settings XML or the files the worker writes. Members are found by name at runtime, so renaming
 * one in Form1 breaks these tests only when they run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using apcryptwin;
using Evmeria.Framework.Encryption;
using Xunit;

namespace Security.Tests
{
    /// <summary>Drives Form1 through its private members; nothing here opens a dialog or message box.</summary>
    public class Form1Tests
    {
        static T Get<T>(Form1 form, string name)
        {
            // GetField returns null for an unknown name, so a misspelt field fails here with
            // NullReferenceException rather than at compile time.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static object Call(Form1 form, string name, params object[] args)
        {
            // Exceptions thrown inside the invoked method arrive wrapped in
            // TargetInvocationException.
            return typeof(Form1).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
        }

        static Form1 ShownForm()
        {
            Form1 form = new Form1();
            form.Show();
            return form;
        }

        /// <summary>Types a CSV path and leaves the field, as the user does.</summary>
        static void EnterCsv(Form1 form, string path)
        {
            Get<TextBox>(form, "csvFile").Text = path;
            // Calling the Validating handler with a fresh CancelEventArgs runs the same checks as
            // leaving the field.
            Call(form, "csvFile_Validating", null, new CancelEventArgs());
        }

        static string[] Items(Form1 form)
        {
            CheckedListBox list = Get<CheckedListBox>(form, "chkListBox");
            // When the list is not inside columnsBox it counts as having no items, so a removed
            // list and an empty one look the same to the tests.
            return Get<GroupBox>(form, "columnsBox").Controls.Contains(list) ? list.Items.Cast<string>().ToArray() : new string[0];
        }

        static string PeopleCsv()
        {
            string csv = Path.Combine(EncryptTests.NewFolder(), "people.csv");
            File.WriteAllLines(csv, new[] { "Name,City", "Smith,Leeds" });
            return csv;
        }

        [Fact]
        public void StartOpensTheMainWindowWithIconAndMenus()
        {
            using (Form1 form = ShownForm())
            {
                Assert.Equal("Evmeria Encryption", form.Text);
                Assert.NotNull(form.Icon);
                Assert.Equal(new[] { "File", "Encryption" }, form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                Assert.Equal("Encryption settings", Get<GroupBox>(form, "settingsBox").Text);
                Assert.Equal("Encryption Progress", Get<GroupBox>(form, "encryptGroupBox").Text);
            }
        }

        [Fact]
        public void LeavingTheCsvFieldListsColumnsAndReportsMistakes()
        {
            using (Form1 form = ShownForm())
            {
                string csv = PeopleCsv();
                string shortRow = Path.Combine(Path.GetDirectoryName(csv), "short.csv");
                File.WriteAllLines(shortRow, new[] { "Name,City,Note", "Smith,Leeds" });
                Get<CheckBox>(form, "fdrCheck").Checked = true;
                Get<TextBox>(form, "csvFile").Text = shortRow;
                // displayColumns is called directly here, without validation; with fdrCheck on,
                // each item shows the first data row's value in brackets, and Note, which the
                // short row lacks, is shown bare.
                Call(form, "displayColumns");
                Assert.Equal(new[] { "Name [Smith]", "City [Leeds]", "Note" }, Items(form));
                EnterCsv(form, csv);
                Assert.Equal(new[] { "Name [Smith]", "City [Leeds]" }, Items(form));

                // Unticking fdrCheck rebuilds the list at once, with no further call, and drops
                // the bracketed values.
                Get<CheckBox>(form, "fdrCheck").Checked = false;
                Assert.Equal(new[] { "Name", "City" }, Items(form));

                // The file has two lines, so a first row of 3 leaves no data: the list empties and
                // the error is set on it.
                Get<NumericUpDown>(form, "firstRow").Value = 3;
                Assert.Empty(Items(form));
                Assert.Equal("No data found in CSV file.", Get<ErrorProvider>(form, "columnsErrorProvider").GetError(Get<CheckedListBox>(form, "chkListBox")));

                // A path to a missing file sets the error on the path box instead.
                EnterCsv(form, csv + ".missing");
                Assert.Equal("File does not exist.", Get<ErrorProvider>(form, "csvFileErrorProvider").GetError(Get<TextBox>(form, "csvFile")));
            }
        }

        [Fact]
        public void SavedSettingsReadBackAsOpenDoesAndEncryptThroughTheWorker()
        {
            using (Form1 form = ShownForm())
            {
                string csv = PeopleCsv();
                string folder = Path.GetDirectoryName(csv);
                string settings = Path.Combine(folder, "settings.xml");
                string map = Path.Combine(folder, "map.txt");
                Get<CheckBox>(form, "fdrCheck").Checked = true;
                EnterCsv(form, csv);
                Get<CheckedListBox>(form, "chkListBox").SetItemChecked(0, true);
                Get<TextBox>(form, "key").Text = EncryptTests.Key;
                Get<CheckBox>(form, "mapCheck").Checked = true;
                Get<TextBox>(form, "mapFile").Text = map;

                Call(form, "saveSettings", settings);

                XmlDocument document = new XmlDocument();
                using (XmlTextReader reader = new XmlTextReader(settings))
                {
                    // Read consumes the first node before Load, so the document is loaded from the
                    // reader's next position.
                    reader.Read();
                    document.Load(reader);
                }
                apfEncryption read = Evmeria.Framework.Messaging.XmlSerializer.Deserialize(document.OuterXml, typeof(apfEncryption)) as apfEncryption;
                encryptCsvType group = Assert.IsType<encryptCsvType>(Assert.Single(read.Items));
                // FirstRow comes out 0 because the test never changes it.
                Assert.Equal(new object[] { csv, EncryptTests.Key, 0, map }, new object[] { group.FileName, group.Key, group.FirstRow, group.MapFilename });
                // With fdrCheck on, the ticked first column is saved by its header name.
                Assert.Equal(new[] { "Name" }, Assert.IsType<encryptCsvTypeEncryptFieldsByName>(group.Item).Field);

                string output = Path.Combine(folder, "people.txt");
                EncryptInfo info = new EncryptInfo { csvDataFile = csv, cipherTextFile = output, configSettings = settings };
                // DoWork runs synchronously on the test thread; the EncryptInfo passed as its
                // argument names the input, output and settings files.
                Call(form, "backgroundWorker1_DoWork", null, new DoWorkEventArgs(info));
                Assert.Equal(new[] { "Name,City", EncryptTests.Cipher("Smith") + ",Leeds" }, File.ReadAllLines(output));
                // Ticking mapCheck and giving a path makes the run also write the
                // ciphertext-to-plaintext map.
                Assert.Equal(new[] { "ciphertext,plaintext", EncryptTests.Cipher("Smith") + ",Smith" }, File.ReadAllLines(map));

                Get<CheckBox>(form, "fdrCheck").Checked = false;
                // Unticking fdrCheck rebuilt the list and lost the tick on item 0, so only index 1
                // is saved, now by index.
                Get<CheckedListBox>(form, "chkListBox").SetItemChecked(1, true);
                Call(form, "saveSettings", settings);
                encryptCsvType byIndex = (Evmeria.Framework.Messaging.XmlSerializer.Deserialize(File.ReadAllText(settings), typeof(apfEncryption)) as apfEncryption).Items[0] as encryptCsvType;
                Assert.Equal(new[] { 1 }, Assert.IsType<encryptCsvTypeEncryptFieldsByIndex>(byIndex.Item).Field);
            }
        }

        [Fact]
        public void ColumnsReadFromSettingsAreTickedWhenTheCsvIsRead()
        {
            using (Form1 form = ShownForm())
            {
                // Filling columnNames acts like names read from settings; the item reads "City
                // [Leeds]", so ticking it shows matching is on the column name, not the shown
                // text.
                Get<ArrayList>(form, "columnNames").Add("City");
                Get<CheckBox>(form, "fdrCheck").Checked = true;
                EnterCsv(form, PeopleCsv());

                Assert.Equal(new[] { 1 }, Get<CheckedListBox>(form, "chkListBox").CheckedIndices.Cast<int>());
            }
        }

        [Fact]
        public void CancelStopsTheWorkerAndRemovesThePartialOutput()
        {
            using (Form1 form = ShownForm())
            {
                string csv = PeopleCsv();
                string settings = Path.Combine(Path.GetDirectoryName(csv), "settings.xml");
                string output = csv + ".txt";
                EnterCsv(form, csv);
                Get<CheckedListBox>(form, "chkListBox").SetItemChecked(0, true);
                Get<TextBox>(form, "key").Text = EncryptTests.Key;
                Call(form, "saveSettings", settings);
                // CancelAsync throws InvalidOperationException unless WorkerSupportsCancellation
                // is true, so the form must enable it; calling it before DoWork means cancellation
                // is already pending when the handler starts.
                Get<BackgroundWorker>(form, "backgroundWorker1").CancelAsync();

                DoWorkEventArgs args = new DoWorkEventArgs(new EncryptInfo { csvDataFile = csv, cipherTextFile = output, configSettings = settings });
                Call(form, "backgroundWorker1_DoWork", null, args);

                // The handler reports the stop through args.Cancel, and no output file is left
                // behind.
                Assert.True(args.Cancel);
                Assert.False(File.Exists(output));
            }
        }

        [Fact]
        public void NewClearsTheFormAndKeepsTheCsvFolder()
        {
            using (Form1 form = ShownForm())
            {
                string csv = PeopleCsv();
                EnterCsv(form, csv);
                Get<TextBox>(form, "key").Text = EncryptTests.Key;

                // New clears the key and the column list but keeps the CSV's folder, with a
                // trailing backslash, in the path box.
                Call(form, "newToolStripMenuItem_Click", null, EventArgs.Empty);

                Assert.Equal(Path.GetDirectoryName(csv) + "\\", Get<TextBox>(form, "csvFile").Text);
                Assert.Equal("", Get<TextBox>(form, "key").Text);
                Assert.Empty(Items(form));
            }
        }
    }
}
