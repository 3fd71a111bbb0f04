/*
 * Encrypts chosen columns of a CSV file by turning the form's inputs into an XML settings document
 * that the Encrypt class reads. Choosing or editing the CSV path reads a header row, plus one
 * sample row, into a checked list. That list sits inside columnsBox only while a readable header
 * exists, and other handlers treat its presence there as "columns are loaded". Encrypting first
 * checks every input through ErrorProviders and writes the settings to a temp file. It then runs
 * backgroundWorker1 to encrypt and backgroundWorker2 to estimate progress from the growing output
 * file. Settings can also be saved to or loaded from XML; loading restores column choices once the
 * header has been read again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Evmeria.Framework.Encryption;
using Evmeria.Framework.Messaging;
using Evmeria.Framework.Text;
using Evmeria.Framework.Threading;

namespace apcryptwin
{
    public partial class Form1 : Form
    {
        public delegate void ProgressBar();

        /// <summary>
        /// Created in code rather than with the other controls; displayColumns adds it to
        /// columnsBox and several methods remove it, so columnsBox.Controls.IndexOf(chkListBox)
        /// &gt; -1 acts as the flag that a header has been loaded.
        /// </summary>
        private CheckedListBox chkListBox = new CheckedListBox();
        private const string defaultDrive = "C:\\";
        private const string standardCaption = "Evmeria Encryption";
        /// <summary>
        /// Empty means no settings file is associated yet, so Save falls back to a dialog; it is
        /// set on Open, Save and Save As and cleared by initialiseScreen.
        /// </summary>
        private string settingsFileName = "";
        /// <summary>
        /// Holds the last line read by displayColumns, which is the header row; saveSettings splits
        /// it again to turn checked indices into column names, so it must stay in step with the
        /// list's items.
        /// </summary>
        private string headerLine;
        /// <summary>
        /// Column selections read from a settings file, waiting for the next displayColumns to tick
        /// them; index selections are stored as strings and converted back there, and the list is
        /// cleared after one use.
        /// </summary>
        private ArrayList columnNames = new ArrayList();
        /// <summary>
        /// Chooses how displayColumns matches the entries in columnNames: false compares them with
        /// header text, true parses them as zero-based column positions.
        /// </summary>
        private bool byIndex = false;
        /// <summary>
        /// The CSV path last accepted by csvValid; csvFile_TextChanged compares against it to
        /// decide whether the Validating event has anything new to re-read.
        /// </summary>
        private string lastCSVFile = defaultDrive;
        /// <summary>
        /// Path of the temporary settings file handed to the encryptor;
        /// backgroundWorker1_RunWorkerCompleted deletes it whatever the outcome.
        /// </summary>
        private string tempFileName = "";
        /// <summary>
        /// An empty error string on each provider means its control is valid; encryptButton_Click
        /// starts work only when all four are empty.
        /// </summary>
        private ErrorProvider csvFileErrorProvider;
        private ErrorProvider mapFileErrorProvider;
        private ErrorProvider keyErrorProvider;
        private ErrorProvider columnsErrorProvider;

        public Form1()
        {
            InitializeComponent();
  
        }

        /// <summary>
        /// The ErrorProviders are built here rather than in the constructor, so no handler that
        /// uses them should run before the form has loaded.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            chkListBox.CheckOnClick = true;
            csvFile.Text = defaultDrive;

            csvFileErrorProvider = new ErrorProvider();
            csvFileErrorProvider.SetIconAlignment(csvFile, ErrorIconAlignment.MiddleRight);
            csvFileErrorProvider.SetIconPadding(csvFile, 2);
            csvFileErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            mapFileErrorProvider = new ErrorProvider();
            mapFileErrorProvider.SetIconAlignment(mapFile, ErrorIconAlignment.MiddleRight);
            mapFileErrorProvider.SetIconPadding(mapFile, 2);
            mapFileErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            keyErrorProvider = new ErrorProvider();
            keyErrorProvider.SetIconAlignment(key, ErrorIconAlignment.MiddleRight);
            keyErrorProvider.SetIconPadding(key, 2);
            keyErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            columnsErrorProvider = new ErrorProvider();
            columnsErrorProvider.SetIconAlignment(chkListBox, ErrorIconAlignment.TopRight);
            columnsErrorProvider.SetIconPadding(chkListBox, 2);
            columnsErrorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
            toolTip1.AutoPopDelay = 5000;
            toolTip1.InitialDelay = 1000;
            toolTip1.ReshowDelay = 500;
            toolTip1.SetToolTip(csvFile, "Name of the CSV file to encrypt");
            toolTip1.SetToolTip(key, "32 character key used to encrypt CSV file");
            toolTip1.SetToolTip(firstRow, "First row of CSV data within file");
            toolTip1.SetToolTip(fdrCheck, "Select if the first row of CSV data contains column names");
            toolTip1.SetToolTip(mapCheck, "Select if a local map file is required");
            toolTip1.SetToolTip(mapFile, "Name of local map file");
            toolTip1.SetToolTip(chkListBox, "List of available columns to encrypt");
            toolTip1.SetToolTip(encryptButton, "Press to encrypt CSV file");

        }

        /// <summary>
        /// Opens the file picker in the folder of the current CSV path when that folder exists,
        /// otherwise at the default drive; a chosen file is validated and its columns are listed at
        /// once.
        /// </summary>
        private void fileButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                Utils utilities = new Utils();
                utilities.checkFile(csvFile.Text);
                if (utilities.DirectoryExists)
                {
                    openFileDialog1.InitialDirectory = utilities.DirectoryName;  
                    openFileDialog1.FileName = utilities.FileName;  
                }
                else
                {
                    openFileDialog1.InitialDirectory = defaultDrive;
                    openFileDialog1.FileName = "";
                }
                openFileDialog1.Filter = "csv files (*.csv)|*.csv|txt files (*.txt)|*.txt|All files (*.*)|*.*";

                DialogResult result = openFileDialog1.ShowDialog();
                // Comparing the string "OK" matches DialogResult.OK; any other result leaves the
                // path unchanged and returns focus to the text box.
                if (result.ToString() == "OK")
                {
                    csvFile.Text = openFileDialog1.FileName;
                    csvValid(true);
                }
                else
                {
                    csvFile.Focus();
                }
            }
            catch (Exception ex)
            {
                Exception ae = new Exception("The CSV file could not be loaded.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the header and one sample row to fill the column list, ticking any selections left
        /// in columnNames. If the file has fewer lines than firstRow, no header exists, the list
        /// stays out of columnsBox and an error is shown instead.
        /// </summary>
        private void displayColumns()
        {
            // Starts from an empty, detached list and a null header, so a failed read never leaves
            // items from the previous file behind.
            this.chkListBox.Items.Clear();
            this.columnsBox.Controls.Remove(chkListBox);
            this.headerLine = null;
            this.columnsErrorProvider.SetError(this.chkListBox, "");
            StreamReader sr = File.OpenText(this.csvFile.Text);
            for (int i = 0; i < this.firstRow.Value; i++)
            {
                this.headerLine = sr.ReadLine();
            }
            if (this.headerLine != null)
            {
                string[] header = CsvParser.Split(this.headerLine);
                string[] dataRow = null;
                string csvline = sr.ReadLine();
                sr.Close();


                if (csvline != null)
                {
                    dataRow = CsvParser.Split(csvline);
                }

                for (int i = 0; i < header.Length; i++)
                {
                    string item = header[i];
                    // Sample values are appended only when the first row holds column names,
                    // giving items such as "Name [Smith]"; otherwise each item is the raw field
                    // from the first data row. A column missing from a short sample row gets none.
                    if ((dataRow != null) && (fdrCheck.Checked) && (i < dataRow.Length))
                    {
                        item += " [" + dataRow[i] + "]";
                    }
                    this.chkListBox.Items.Insert(i, item);
                    // Pre-ticks columns restored from a settings file, either by exact header text
                    // or by zero-based position, depending on byIndex.
                    if (this.columnNames.Count > 0)
                    {
                        foreach (string columnName in this.columnNames)
                        {
                            if (!this.byIndex)
                            {
                                if (columnName == header[i])
                                {
                                    this.chkListBox.SetItemChecked(i, true);
                                }
                            }
                            else if (Convert.ToInt32(columnName) == i)
                            {
                                this.chkListBox.SetItemChecked(i, true);
                            }
                        }
                    }
                }
                // Clearing here means restored selections apply only to the first listing after a
                // load; later re-reads keep no ticks.
                this.columnNames.Clear();
                this.chkListBox.Location = new System.Drawing.Point(20, 20);
                this.chkListBox.Size = new System.Drawing.Size(350, 125);
                this.chkListBox.TabIndex = 8;
                this.chkListBox.TabStop = true;
                this.columnsBox.Controls.Add(this.chkListBox);
            }
            else
            {
                this.columnsErrorProvider.SetError(this.chkListBox, "No data found in CSV file.");
            }
            sr.Close();
        }

        /// <summary>
        /// Re-reads the file only when the text differs from the last accepted path, so moving
        /// focus away without a change does not rebuild the list or lose ticks.
        /// </summary>
        private void csvFile_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.csvFile.Modified)
            {
                this.csvValid(true);
            }
        }

        /// <summary>
        /// Records the path as accepted, then shows or clears the file error. With displayColumnsYN
        /// false it only checks that the file exists, which is how encryptButton_Click validates an
        /// unchanged path without rebuilding the list and losing the ticked columns.
        /// </summary>
        private void csvValid(bool displayColumnsYN)
        {
            try
            {
                this.lastCSVFile = this.csvFile.Text;
                this.csvFile.Modified = false;

                Utils utilities = new Utils();
                utilities.checkFile(this.csvFile.Text);
                if (utilities.FileExists)
                {
                    this.csvFileErrorProvider.SetError(this.csvFile, "");
                    if (displayColumnsYN)
                    {
                        this.displayColumns();
                    }
                }
                else
                {
                    // A missing file also drops the column list, so the loaded-columns flag turns
                    // false.
                    this.chkListBox.Items.Clear();
                    this.columnsBox.Controls.Remove(chkListBox);
                    this.csvFileErrorProvider.SetError(this.csvFile, "File does not exist.");
                }
            }
            catch (Exception ex)
            {
                Exception ae = new Exception("The CSV file could not be loaded.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same folder logic as the CSV picker, but uses a save dialog whose overwrite prompt is
        /// turned off, so an existing map file can be chosen silently.
        /// </summary>
        private void mapButton_Click(object sender, System.EventArgs e)
        {
            Utils utilities = new Utils();
            utilities.checkFile(this.mapFile.Text);
            if (utilities.DirectoryExists)
            {
                this.saveFileDialog2.InitialDirectory = utilities.DirectoryName;
                this.saveFileDialog2.FileName = utilities.FileName;  
            }
            else
            {
                this.saveFileDialog2.InitialDirectory = defaultDrive;
                this.saveFileDialog2.FileName = "";
            }
            this.saveFileDialog2.Filter = "txt files (*.txt)|*.txt|csv files (*.csv)|*.csv|All files (*.*)|*.*";

            DialogResult result = this.saveFileDialog2.ShowDialog();
            if (result.ToString() == "OK")
            {
                this.mapFile.Text = this.saveFileDialog2.FileName;
            }
            else
            {
                this.mapFile.Focus();
            }
        }

        /// <summary>
        /// Marks the map path invalid if FileInfo rejects its format with one of the three caught
        /// exceptions, or if Utils reports an empty FileName for it; any other exception type
        /// propagates to the caller.
        /// </summary>
        private void mapValid()
        {
            bool filenameOK = false;

            try
            {
                FileInfo fi = new FileInfo(mapFile.Text);
                filenameOK = true;
            }
            catch (ArgumentException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (NotSupportedException)
            {
            }

            if (filenameOK)
            {
                Utils utilities = new Utils();
                utilities.checkFile(this.mapFile.Text);
                if (utilities.FileName != "")
                {
                    this.mapFileErrorProvider.SetError(this.mapFile, "");
                }
                else
                {
                    this.mapFileErrorProvider.SetError(this.mapFile, "Please enter a valid filename.");
                }
            }
            else
            {
                this.mapFileErrorProvider.SetError(this.mapFile, "Please enter a valid filename.");
            }
        }

        /// <summary>
        /// Checking the box seeds the path with the default drive, which mapValid then rejects
        /// until a file name is added; unchecking clears both the path and its error so that
        /// encryptButton_Click's check of the map provider passes.
        /// </summary>
        private void mapCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.mapCheck.Checked)
            {
                this.mapFile.Enabled = true;
                this.mapButton.Enabled = true;
                this.mapFile.Text = defaultDrive;
            }
            else
            {
                this.mapFile.Enabled = false;
                this.mapButton.Enabled = false;
                this.mapFile.Text = "";
                this.mapFileErrorProvider.SetError(this.mapFile, "");
            }
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Loads one group of CSV settings from an XML file into the form. initialiseScreen runs
        /// first, so columnsBox no longer holds the list; the fdrCheck and firstRow changes below
        /// therefore do not trigger re-reads, and the single csvValid at the end lists columns and
        /// applies the restored ticks.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.openFileDialog2.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                this.openFileDialog2.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";  
                this.openFileDialog2.FileName = "";

                DialogResult result = this.openFileDialog2.ShowDialog();
                if (result.ToString() == "OK")
                {
                    initialiseScreen();
                    XmlDocument xD = new XmlDocument();
                    // DTD processing is prohibited and no resolver is set, so the reader will not
                    // fetch external entities; Read moves past the XML declaration before
                    // XmlDocument.Load consumes the rest.
                    XmlTextReader reader = new XmlTextReader(this.openFileDialog2.FileName); 
                    reader.DtdProcessing = DtdProcessing.Prohibit;
                    reader.XmlResolver = null;
                    reader.Read();
                    xD.Load(reader);
                    reader.Close();
                    string xmldata = xD.OuterXml;  

                    apfEncryption encryptions = Evmeria.Framework.Messaging.XmlSerializer.Deserialize(xmldata, typeof(apfEncryption)) as apfEncryption;
                    // Exactly one group is accepted; any other count shows the warning and leaves
                    // the form as initialiseScreen reset it, apart from the settings file name
                    // that is still recorded below.
                    if (encryptions.Items.Count == 1)
                    {
                        foreach (object item in encryptions.Items)
                        {
                            if (item is encryptCsvType)
                            {
                                encryptCsvType encryption = item as encryptCsvType;

                                // By-name selections imply a header row, so fdrCheck is ticked;
                                // by-index selections untick it. A null Item, which saveSettings
                                // writes when no column is ticked, is accepted with no selections.
                                if (encryption.Item is encryptCsvTypeEncryptFieldsByName)
                                {
                                    this.byIndex = false;
                                    this.fdrCheck.Checked = true;
                                    encryptCsvTypeEncryptFieldsByName colNames = encryption.Item as encryptCsvTypeEncryptFieldsByName;
                                    foreach (string field in colNames.Field)
                                    {
                                        this.columnNames.Add(field);
                                    }
                                }
                                else if (encryption.Item is encryptCsvTypeEncryptFieldsByIndex)
                                {
                                    this.byIndex = true;
                                    this.fdrCheck.Checked = false;
                                    encryptCsvTypeEncryptFieldsByIndex colIndexes = encryption.Item as encryptCsvTypeEncryptFieldsByIndex;
                                    foreach (int field in colIndexes.Field)
                                    {
                                        this.columnNames.Add(field.ToString());
                                    }
                                }
                                else if (encryption.Item != null)
                                {
                                    throw new Exception("Invalid Encryption Type.");
                                }

                                this.csvFile.Text = encryption.FileName;
                                if (encryption.MapFilename != "")
                                {
                                    this.mapCheck.Checked = true;
                                    this.mapFile.Text = encryption.MapFilename;
                                }
                                // The file stores a zero-based row while firstRow is one-based, so
                                // a stored 0 shows as 1; saveSettings subtracts the 1 again.
                                this.firstRow.Value = encryption.FirstRow + 1;
                                this.key.Text = encryption.Key;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("CSV file has more than one group of settings. Please correct and try again.", standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    this.settingsFileName = this.openFileDialog2.FileName;
                    this.csvValid(true);
                }
            }
            catch (Exception ex)
            {
                // Only the wrapper's message is shown, so the inner exception's detail never
                // reaches the user.
                Exception ae = new ArgumentException("Could not load config file.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Saves silently to the file that was last opened or saved; only when there is none does
        /// it ask for a path in the user's documents folder.
        /// </summary>
        private void saveToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.settingsFileName == "")
                {
                    this.saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    this.saveFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";  
                    this.saveFileDialog1.FileName = "";

                    DialogResult result = this.saveFileDialog1.ShowDialog();
                    if (result.ToString() == "OK")
                    {
                        this.settingsFileName = this.saveFileDialog1.FileName;
                        this.saveSettings(settingsFileName);
                    }
                }
                else
                {
                    this.saveSettings(settingsFileName);
                }
            }
            catch (Exception ex)
            {
                Exception ae = new ArgumentException("Could not save config settings.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Always prompts, pre-filling the current settings file name; a confirmed path becomes the
        /// target for later plain Saves.
        /// </summary>
        private void saveAsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.saveFileDialog1.FileName = this.settingsFileName;
                if (this.settingsFileName == "")
                {
                    this.saveFileDialog1.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    this.saveFileDialog1.InitialDirectory = this.settingsFileName; 
                }
                this.saveFileDialog1.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";  

                DialogResult result = this.saveFileDialog1.ShowDialog();
                if (result.ToString() == "OK")
                {
                    this.settingsFileName = this.saveFileDialog1.FileName;
                    this.saveSettings(settingsFileName);
                }
            }
            catch (Exception ex)
            {
                Exception ae = new ArgumentException("Could not save config settings.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void encryptToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            encryptButton_Click(sender, e);
        }

        private void newToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            initialiseScreen();
        }

        /// <summary>
        /// The button has two roles: while a run is active its text is "Cancel" and a click only
        /// asks backgroundWorker1 to stop. Otherwise it validates every input, asks for the output
        /// file and starts both workers.
        /// </summary>
        private void encryptButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (encryptButton.Text == "Cancel")
                {
                    backgroundWorker1.CancelAsync();
                }
                else
                {
                    // An unchanged path is only checked to still exist, so the user's ticked
                    // columns survive validation; a path typed but not yet left is re-read.
                    csvValid(csvFile.Modified);
                    if (mapCheck.Checked)
                    {
                        mapValid();
                    }
                    // The key box allows at most 32 characters, so this check passes only for
                    // exactly 32.
                    if (key.Text.Length < 32)
                    {
                        keyErrorProvider.SetError(key, "Please enter a valid 32 character key.");
                    }
                    else
                    {
                        keyErrorProvider.SetError(key, "");
                    }

                    // A column error is raised when the list is shown with nothing ticked; when
                    // no list is loaded, the error left by displayColumns stands.
                    if (columnsBox.Controls.IndexOf(chkListBox) > -1)
                    {
                        if (this.chkListBox.CheckedItems.Count == 0)
                        {
                            columnsErrorProvider.SetError(chkListBox, "You must select at least one column to encrypt.");
                        }
                        else
                        {
                            columnsErrorProvider.SetError(chkListBox, "");
                        }
                    }

                    if (csvFileErrorProvider.GetError(csvFile) == "" &&
                        mapFileErrorProvider.GetError(mapFile) == "" &&
                        keyErrorProvider.GetError(key) == "" &&
                        columnsErrorProvider.GetError(chkListBox) == "")
                    {
                        saveFileDialog3.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        saveFileDialog3.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*"; 
                        saveFileDialog3.FileName = "";

                        DialogResult result = saveFileDialog3.ShowDialog();
                        if (result.ToString() == "OK")
                        {
                            // The encrypted output may not share a path with the map file.
                            if (saveFileDialog3.FileName != mapFile.Text)
                            {
                                // The current form state is written to a new temp file because the
                                // encryptor takes its column, key, row and map choices from a
                                // settings file rather than from the form.
                                tempFileName = System.IO.Path.GetTempFileName();
                                saveSettings(tempFileName);

                                // Disables input and turns the button into Cancel, leaving it
                                // disabled until both workers have started and the
                                // ThreadHelper.PauseThread calls of one second have run.
                                resetFields(false);
                                resetProgressBar();

                                EncryptInfo ei = new EncryptInfo();
                                ei.csvDataFile = csvFile.Text;
                                ei.cipherTextFile = saveFileDialog3.FileName;
                                ei.configSettings = tempFileName;
                                
                                // Both workers get the same EncryptInfo: backgroundWorker1
                                // encrypts, and backgroundWorker2 watches the output file's size
                                // until backgroundWorker1 is no longer busy.
                                backgroundWorker1.RunWorkerAsync(ei);
                                ThreadHelper.PauseThread(new System.TimeSpan(0, 0, 1));

                                backgroundWorker2.RunWorkerAsync(ei);
                                ThreadHelper.PauseThread(new System.TimeSpan(0, 0, 1));

                                encryptButton.Enabled = true;
                                encryptButton.Refresh();
                            }
                            else
                            {
                                MessageBox.Show("Filename matches Map filename. Please select a new filename.", standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please correct errors and try again.", standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex)
            {
                Exception ae = new Exception("There was a problem encrypting the data.", ex);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Clears progress only; fields disabled by resetFields before the failure are not
                // re-enabled here.
                resetProgressBar();
            }
        }

        /// <summary>
        /// Runs the encryption off the UI thread; an exception thrown here reaches
        /// RunWorkerCompleted as e.Error, which deletes the partial output.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            EncryptInfo ei = e.Argument as EncryptInfo;
            Evmeria.Framework.Encryption.Encrypt encrypt = new Encrypt(); 
            encrypt.AfterEncryptBlock += new EncryptionEvent(encryptCSV_AfterEncryptBlock);
            encrypt.File(ei.csvDataFile, ei.cipherTextFile, ei.configSettings);
           
            ThreadHelper.PauseThread(new System.TimeSpan(0, 0, 1));
            // Cancellation is marked after the encryptor returns, so RunWorkerCompleted sees
            // Cancelled and deletes the partial output instead of reporting success.
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Called by the encryptor after each block; clearing continueEncryption is how a Cancel
        /// click stops the work part-way.
        /// </summary>
        private void encryptCSV_AfterEncryptBlock(object sender, ref bool continueEncryption)
        {
            if (backgroundWorker1.CancellationPending)
            {
                continueEncryption = false;
            }
        }

        /// <summary>
        /// Runs on the UI thread once encryption ends. It always deletes the temp settings file,
        /// deletes the output on error or cancel, and then restores the form.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }

            if (e.Error != null)                // if an exception occurred during DoWork,
            {
                if (File.Exists(saveFileDialog3.FileName))
                {
                    File.Delete(saveFileDialog3.FileName);
                }
                Exception ae = new Exception("There was a problem encrypting the data.", e.Error);
                ae.Source = this.Text;
                MessageBox.Show(ae.Message, standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (e.Cancelled)
            {
                if (File.Exists(saveFileDialog3.FileName))
                {
                    File.Delete(saveFileDialog3.FileName);
                }
                MessageBox.Show("Encryption cancelled.", standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                progressBar1.Value = 100;
                FileInfo fi = new FileInfo(saveFileDialog3.FileName);
                // Shows the final size in whole kilobytes through integer division, so a 1536-byte
                // file shows 1.
                fileSizeBox.Text = (fi.Length / 1024).ToString();
                MessageBox.Show("Data has been successfully encrypted.", standardCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            
            resetFields(true);
            resetProgressBar();
        }

        /// <summary>
        /// Estimates progress without any feedback from the encryptor by comparing the output size
        /// with a guessed final size. The guess is the CSV size times (ticked columns / 1.3 + 1).
        /// With 2 ticked columns and a 1,000,000-byte CSV the factor is 2/1.3 + 1 ≈ 2.538, giving
        /// about 2,538,461 bytes; an output of 1,269,230 bytes then reports 50%.
        /// </summary>
        private void backgroundWorker2_DoWork(object sender, DoWorkEventArgs e)
        {
            EncryptInfo ei = e.Argument as EncryptInfo;
            FileInfo fi = new FileInfo(ei.csvDataFile);
            double sizeFactor = chkListBox.CheckedItems.Count / 1.3;
            sizeFactor++;
            Int64 estimatedSize = (Int64)(fi.Length * sizeFactor);
            // The first check comes two seconds after this worker starts, by which point the
            // encryptor has usually created the output file; until the file exists nothing is
            // reported.
            ThreadHelper.PauseThread(new System.TimeSpan(0, 0, 2));
            while (backgroundWorker1.IsBusy)
            {
                //while the background encryption worker is busy
                //monitor the size of the file being produced & report progress to background worker 2
                FileInfo cipherFile = new FileInfo(ei.cipherTextFile);
                if (cipherFile.Exists)
                {
                    long cipherSize = cipherFile.Length;
                    // Capping the size at the estimate and the percentage at 95 keeps the bar from
                    // reaching 100 early; only a successful completion sets it to 100. The user
                    // state is the current size in kilobytes.
                    if (cipherSize > estimatedSize) cipherSize = estimatedSize;
                    double percent = (double)cipherSize / estimatedSize;
                    percent = percent * 100;
                    if (percent > 95) percent = 95;
                    backgroundWorker2.ReportProgress(Convert.ToInt32(percent), cipherSize / 1024);
                }
                ThreadHelper.PauseThread(new System.TimeSpan(0, 0, 1));
            }
        }

        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Once completion has set the bar to 100, later reports cannot pull it back down or
        /// overwrite the final size.
        /// </summary>
        private void backgroundWorker2_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (progressBar1.Value < 100)
            {
                progressBar1.Value = e.ProgressPercentage;
                fileSizeBox.Text = e.UserState.ToString();
            }
        }

        /// <summary>
        /// Serialises the form into one CSV settings group, used both for the user's settings files
        /// and for the temp file the encryptor reads. Ticked columns are stored by header name when
        /// the first row holds names, otherwise by zero-based index; with nothing ticked, no field
        /// list is assigned.
        /// </summary>
        private void saveSettings(string saveFileName)
        {
            apfEncryption encryptions = new Evmeria.Framework.Encryption.apfEncryption(new List<Evmeria.Framework.Encryption.encryptType>());

            encryptCsvType encryption = new encryptCsvType();
            if (chkListBox.CheckedIndices.Count > 0)
            {
                if (this.fdrCheck.Checked)
                {
                    encryptCsvTypeEncryptFieldsByName colNames = new encryptCsvTypeEncryptFieldsByName(new List<string>());

                    for (int i = 0; i < chkListBox.CheckedIndices.Count; i++)       // Loop through the items in the list to determine which ones are checked.
                    {
                        // Names come from the raw header line, not from the list items, so the "
                        // [sample]" suffixes shown with a header row never reach the file.
                        string[] header = CsvParser.Split(headerLine);
                        colNames.Field.Add(header[chkListBox.CheckedIndices[i]]);
                    }
                    encryption.Item = colNames;
                }
                else
                {
                    encryptCsvTypeEncryptFieldsByIndex colIndexes = new encryptCsvTypeEncryptFieldsByIndex(new List<int>());
                    for (int i = 0; i < chkListBox.CheckedIndices.Count; i++)       // Loop through the items in the list to determine which ones are checked.
                    {
                        colIndexes.Field.Add(chkListBox.CheckedIndices[i]);
                    }
                    encryption.Item = colIndexes;
                }
            }

            encryption.FileName = csvFile.Text;
            encryption.Key = key.Text;
            // The map file name is written only when a map path has been entered.
            if (mapFile.Text != "")
            {
                encryption.MapFilename = mapFile.Text;
            }
            // firstRow is one-based on screen and stored zero-based, so a value of 3 is saved as
            // 2.
            encryption.FirstRow = Convert.ToInt32(this.firstRow.Value - 1);
            encryptions.Items.Add(encryption);

            string xmlData = Evmeria.Framework.Messaging.XmlSerializer.Serialize(encryptions);

            System.IO.File.WriteAllText(saveFileName, xmlData);
       }

        /// <summary>
        /// Re-reads columns only when a list is already shown, so changes made while loading
        /// settings or before a file is chosen do not open the CSV.
        /// </summary>
        private void firstRow_ValueChanged(object sender, System.EventArgs e)
        {
            if (columnsBox.Controls.IndexOf(chkListBox) > -1)
            {
                this.csvValid(true);
            }
        }

        private void fdrCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            if (columnsBox.Controls.IndexOf(chkListBox) > -1)
            {
                this.csvValid(true);
            }
        }

        /// <summary>
        /// Returns the form to a blank state but keeps the folder of the current CSV path, with a
        /// trailing backslash, as a starting point. Removing the list and clearing columnNames and
        /// settingsFileName means the next Save prompts for a file and no old selections carry
        /// over.
        /// </summary>
        private void initialiseScreen()
        {
            this.headerLine = null;

            Utils utilities = new Utils();
            utilities.checkFile(csvFile.Text);
            this.csvFile.Text = utilities.DirectoryName;
            if (!this.csvFile.Text.EndsWith("\\")) 
            {
                this.csvFile.Text += "\\";
            }

            this.key.Text = "";
            this.firstRow.Value = 1;
            this.fdrCheck.Checked = false;
            this.mapCheck.Checked = false;
            this.mapFile.Text = "";

            this.chkListBox.Items.Clear();
            this.columnsBox.Controls.Remove(chkListBox);
            this.mapFileErrorProvider.SetError(this.mapFile, "");
            this.csvFileErrorProvider.SetError(this.csvFile, "");
            this.keyErrorProvider.SetError(this.key, "");
            this.columnsErrorProvider.SetError(this.chkListBox, "");
            this.columnNames.Clear();
            this.settingsFileName = "";
            csvFile.Focus();

        }

        /// <summary>
        /// Sets Modified by comparing with the last accepted path rather than on every keystroke,
        /// so typing a path back to its accepted value leaves nothing to re-validate.
        /// </summary>
        private void csvFile_TextChanged(object sender, System.EventArgs e)
        {
            if (this.csvFile.Text != this.lastCSVFile)
            {
                this.csvFile.Modified = true;
            }
            else
            {
                this.csvFile.Modified = false;
            }
        }

        /// <summary>
        /// Turns editing on or off around a run. The map controls change only when a map is wanted,
        /// so they stay disabled otherwise. When disabling, the button becomes Cancel and is left
        /// disabled for the caller to re-enable.
        /// </summary>
        private void resetFields(bool enableFields)
        {
            csvFile.Enabled = enableFields;
            fileButton.Enabled = enableFields;
            key.Enabled = enableFields;
            firstRow.Enabled = enableFields;
            fdrCheck.Enabled = enableFields;
            mapCheck.Enabled = enableFields;
            if (mapCheck.Checked)
            {
                mapFile.Enabled = enableFields;
                mapButton.Enabled = enableFields;
            }
            chkListBox.Enabled = enableFields;
            menuStrip1.Enabled = enableFields;
            if (enableFields)
            {
                encryptButton.Text = "Encrypt";
            }
            else
            {
                encryptButton.Enabled = false;
                encryptButton.Text = "Cancel";
            }
            this.Refresh();
        }

        /// <summary>
        /// Clears the bar and size box, so after a run they always end up blank, including after
        /// the 100% success display once its message box closes.
        /// </summary>
        private void resetProgressBar()
        {
            progressBar1.Value = 0;
            fileSizeBox.Text = "";
            encryptButton.Focus();
        }
    }

    /// <summary>
    /// The worker argument shared by both background workers, carrying the CSV path, the output
    /// path and the temp settings path.
    /// </summary>
    public class EncryptInfo
    {
        public string csvDataFile;
        public string cipherTextFile;
        public string configSettings;
    }
}
