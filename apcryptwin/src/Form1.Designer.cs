namespace apcryptwin
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.settingsBox = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.mapButton = new System.Windows.Forms.Button();
            this.mapFile = new System.Windows.Forms.TextBox();
            this.mapCheck = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.fdrCheck = new System.Windows.Forms.CheckBox();
            this.firstRow = new System.Windows.Forms.NumericUpDown();
            this.fileButton = new System.Windows.Forms.Button();
            this.key = new System.Windows.Forms.TextBox();
            this.csvFile = new System.Windows.Forms.TextBox();
            this.columnsBox = new System.Windows.Forms.GroupBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.encryptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.encryptButton = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDialog3 = new System.Windows.Forms.SaveFileDialog();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.encryptGroupBox = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.fileSizeBox = new System.Windows.Forms.TextBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            this.settingsBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.firstRow)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.encryptGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // settingsBox
            // 
            this.settingsBox.Controls.Add(this.label4);
            this.settingsBox.Controls.Add(this.label3);
            this.settingsBox.Controls.Add(this.mapButton);
            this.settingsBox.Controls.Add(this.mapFile);
            this.settingsBox.Controls.Add(this.mapCheck);
            this.settingsBox.Controls.Add(this.label2);
            this.settingsBox.Controls.Add(this.label1);
            this.settingsBox.Controls.Add(this.fdrCheck);
            this.settingsBox.Controls.Add(this.firstRow);
            this.settingsBox.Controls.Add(this.fileButton);
            this.settingsBox.Controls.Add(this.key);
            this.settingsBox.Controls.Add(this.csvFile);
            this.settingsBox.Location = new System.Drawing.Point(12, 27);
            this.settingsBox.Name = "settingsBox";
            this.settingsBox.Size = new System.Drawing.Size(413, 174);
            this.settingsBox.TabIndex = 0;
            this.settingsBox.TabStop = false;
            this.settingsBox.Text = "Encryption settings";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(29, 71);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "First data row";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(69, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Map file";
            // 
            // mapButton
            // 
            this.mapButton.Enabled = false;
            this.mapButton.Location = new System.Drawing.Point(363, 141);
            this.mapButton.Name = "mapButton";
            this.mapButton.Size = new System.Drawing.Size(24, 23);
            this.mapButton.TabIndex = 7;
            this.mapButton.Text = "...";
            this.mapButton.UseVisualStyleBackColor = true;
            this.mapButton.Click += new System.EventHandler(this.mapButton_Click);
            // 
            // mapFile
            // 
            this.mapFile.Enabled = false;
            this.mapFile.Location = new System.Drawing.Point(125, 144);
            this.mapFile.MaxLength = 100;
            this.mapFile.Name = "mapFile";
            this.mapFile.Size = new System.Drawing.Size(218, 20);
            this.mapFile.TabIndex = 6;
            // 
            // mapCheck
            // 
            this.mapCheck.AutoSize = true;
            this.mapCheck.Location = new System.Drawing.Point(32, 121);
            this.mapCheck.Name = "mapCheck";
            this.mapCheck.Size = new System.Drawing.Size(96, 17);
            this.mapCheck.TabIndex = 5;
            this.mapCheck.Text = "Create map file";
            this.mapCheck.UseVisualStyleBackColor = true;
            this.mapCheck.CheckedChanged += new System.EventHandler(this.mapCheck_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Key";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Plaintext file (CSV)";
            // 
            // fdrCheck
            // 
            this.fdrCheck.AutoSize = true;
            this.fdrCheck.Location = new System.Drawing.Point(32, 98);
            this.fdrCheck.Name = "fdrCheck";
            this.fdrCheck.Size = new System.Drawing.Size(203, 17);
            this.fdrCheck.TabIndex = 4;
            this.fdrCheck.Text = "First data row contains column names";
            this.fdrCheck.UseVisualStyleBackColor = true;
            this.fdrCheck.CheckedChanged += new System.EventHandler(this.fdrCheck_CheckedChanged);
            // 
            // firstRow
            // 
            this.firstRow.Location = new System.Drawing.Point(125, 71);
            this.firstRow.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.firstRow.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.firstRow.Name = "firstRow";
            this.firstRow.Size = new System.Drawing.Size(36, 20);
            this.firstRow.TabIndex = 3;
            this.firstRow.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.firstRow.ValueChanged += new System.EventHandler(this.firstRow_ValueChanged);
            // 
            // fileButton
            // 
            this.fileButton.Location = new System.Drawing.Point(363, 19);
            this.fileButton.Name = "fileButton";
            this.fileButton.Size = new System.Drawing.Size(24, 23);
            this.fileButton.TabIndex = 1;
            this.fileButton.Text = "...";
            this.fileButton.UseVisualStyleBackColor = true;
            this.fileButton.Click += new System.EventHandler(this.fileButton_Click);
            // 
            // key
            // 
            this.key.Location = new System.Drawing.Point(125, 45);
            this.key.MaxLength = 32;
            this.key.Name = "key";
            this.key.Size = new System.Drawing.Size(218, 20);
            this.key.TabIndex = 2;
            // 
            // csvFile
            // 
            this.csvFile.Location = new System.Drawing.Point(125, 19);
            this.csvFile.MaxLength = 100;
            this.csvFile.Name = "csvFile";
            this.csvFile.Size = new System.Drawing.Size(218, 20);
            this.csvFile.TabIndex = 0;
            this.csvFile.Tag = "";
            this.csvFile.Validating += new System.ComponentModel.CancelEventHandler(this.csvFile_Validating);
            this.csvFile.TextChanged += new System.EventHandler(this.csvFile_TextChanged);
            // 
            // columnsBox
            // 
            this.columnsBox.Location = new System.Drawing.Point(12, 207);
            this.columnsBox.Name = "columnsBox";
            this.columnsBox.Size = new System.Drawing.Size(413, 155);
            this.columnsBox.TabIndex = 8;
            this.columnsBox.TabStop = false;
            this.columnsBox.Text = "Encrypt columns";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(439, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem1,
            this.saveAsToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(35, 20);
            this.toolStripMenuItem1.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.newToolStripMenuItem.Text = "New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem1
            // 
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.Size = new System.Drawing.Size(124, 22);
            this.saveToolStripMenuItem1.Text = "Save";
            this.saveToolStripMenuItem1.Click += new System.EventHandler(this.saveToolStripMenuItem1_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.saveAsToolStripMenuItem.Text = "Save As";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.encryptToolStripMenuItem});
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(70, 20);
            this.toolStripMenuItem2.Text = "Encryption";
            // 
            // encryptToolStripMenuItem
            // 
            this.encryptToolStripMenuItem.Name = "encryptToolStripMenuItem";
            this.encryptToolStripMenuItem.Size = new System.Drawing.Size(122, 22);
            this.encryptToolStripMenuItem.Text = "Encrypt";
            this.encryptToolStripMenuItem.Click += new System.EventHandler(this.encryptToolStripMenuItem_Click);
            // 
            // encryptButton
            // 
            this.encryptButton.Location = new System.Drawing.Point(350, 401);
            this.encryptButton.Name = "encryptButton";
            this.encryptButton.Size = new System.Drawing.Size(75, 23);
            this.encryptButton.TabIndex = 9;
            this.encryptButton.Text = "Encrypt";
            this.encryptButton.UseVisualStyleBackColor = true;
            this.encryptButton.Click += new System.EventHandler(this.encryptButton_Click);
            // 
            // openFileDialog2
            // 
            this.openFileDialog2.FileName = "openFileDialog2";
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.OverwritePrompt = false;
            // 
            // saveFileDialog3
            // 
            this.saveFileDialog3.Title = "Save Encrypted File As";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(15, 19);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(285, 23);
            this.progressBar1.TabIndex = 3;
            // 
            // encryptGroupBox
            // 
            this.encryptGroupBox.Controls.Add(this.label5);
            this.encryptGroupBox.Controls.Add(this.fileSizeBox);
            this.encryptGroupBox.Controls.Add(this.progressBar1);
            this.encryptGroupBox.Location = new System.Drawing.Point(12, 370);
            this.encryptGroupBox.Name = "encryptGroupBox";
            this.encryptGroupBox.Size = new System.Drawing.Size(316, 78);
            this.encryptGroupBox.TabIndex = 5;
            this.encryptGroupBox.TabStop = false;
            this.encryptGroupBox.Text = "Encryption Progress";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(69, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Encrypted file size (KB)";
            // 
            // fileSizeBox
            // 
            this.fileSizeBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.fileSizeBox.Location = new System.Drawing.Point(190, 51);
            this.fileSizeBox.Name = "fileSizeBox";
            this.fileSizeBox.ReadOnly = true;
            this.fileSizeBox.Size = new System.Drawing.Size(110, 20);
            this.fileSizeBox.TabIndex = 10;
            this.fileSizeBox.TabStop = false;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // backgroundWorker2
            // 
            this.backgroundWorker2.WorkerReportsProgress = true;
            this.backgroundWorker2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker2_DoWork);
            this.backgroundWorker2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker2_RunWorkerCompleted);
            this.backgroundWorker2.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker2_ProgressChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(439, 453);
            this.Controls.Add(this.encryptGroupBox);
            this.Controls.Add(this.encryptButton);
            this.Controls.Add(this.columnsBox);
            this.Controls.Add(this.settingsBox);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "Evmeria Encryption";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.settingsBox.ResumeLayout(false);
            this.settingsBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.firstRow)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.encryptGroupBox.ResumeLayout(false);
            this.encryptGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.GroupBox settingsBox;
        private System.Windows.Forms.TextBox csvFile;
        private System.Windows.Forms.GroupBox columnsBox;
        private System.Windows.Forms.Button fileButton;
        private System.Windows.Forms.TextBox key;
        private System.Windows.Forms.CheckBox mapCheck;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox fdrCheck;
        private System.Windows.Forms.NumericUpDown firstRow;
        private System.Windows.Forms.Button mapButton;
        private System.Windows.Forms.TextBox mapFile;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.Button encryptButton;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem encryptToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.SaveFileDialog saveFileDialog3;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox encryptGroupBox;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.BackgroundWorker backgroundWorker2;
        private System.Windows.Forms.TextBox fileSizeBox;
        private System.Windows.Forms.Label label5;
    }
}
