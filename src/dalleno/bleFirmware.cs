/*
 * Uploads a chosen firmware file block by block through Module1.SendCommand on a background
 * worker, while the UI thread shows the reported percentages in the progress bar and the messages
 * in the status box. The constructor already starts one send with the empty file box, and Browse
 * starts another once a file is picked and the worker is idle. Each run that completes with a
 * false result starts a second worker, which resets the status box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace dalleno
{
    public partial class bleFirmware : Form
    {
        /// <summary>
        /// Size of the file being sent, and the divisor for every progress percentage.
        /// </summary>
        public int lengthOfFile;
        /// <summary>
        /// Result of the latest SendCommand as a signed byte; any non-zero value ends the run.
        /// </summary>
        public sbyte status;

        public bleFirmware()
        {
            try
            {
                this.InitializeComponent();
                this.InitializeBackgroundWorker();
            }
            catch
            {
                // A half-built form is disposed before the exception is rethrown.
                base.Dispose(true);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private Label vidLbl;
        private ProgressBar progressBar;
        private BackgroundWorker backgroundWorkerCheckDevice;
        private BackgroundWorker backgroundWorker1;
        private Label pidLbl;
        private OpenFileDialog openFileDialogBrowse;
        private Button btnClose;
        private GroupBox groupBox1;
        private Label label3;
        private Label label1;
        private Button btnBrowse;
        private TextBox filenameTextBox;
        private TextBox statusBox;
        private Button btnUpgrade;
        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            this.vidLbl = new Label();
            this.progressBar = new ProgressBar();
            this.backgroundWorkerCheckDevice = new BackgroundWorker();
            this.backgroundWorker1 = new BackgroundWorker();
            this.pidLbl = new Label();
            this.openFileDialogBrowse = new OpenFileDialog();
            this.btnClose = new Button();
            this.groupBox1 = new GroupBox();
            this.label3 = new Label();
            this.label1 = new Label();
            this.btnBrowse = new Button();
            this.filenameTextBox = new TextBox();
            this.statusBox = new TextBox();
            this.btnUpgrade = new Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.vidLbl.AutoSize = true;
            this.vidLbl.Location = new Point(64, 284);
            this.vidLbl.Margin = new Padding(2, 0, 2, 0);
            this.vidLbl.Name = "vidLbl";
            this.vidLbl.Size = new Size(0, 13);
            this.vidLbl.TabIndex = 24;
            this.progressBar.Location = new Point(12, 147);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(447, 23);
            this.progressBar.Step = 5;
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 22;
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.pidLbl.AutoSize = true;
            this.pidLbl.Location = new Point(174, 284);
            this.pidLbl.Margin = new Padding(2, 0, 2, 0);
            this.pidLbl.Name = "pidLbl";
            this.pidLbl.Size = new Size(31, 13);
            this.pidLbl.TabIndex = 26;
            this.pidLbl.Text = "        ";
            this.openFileDialogBrowse.FileName = "openFileDialogBrowse";
            this.openFileDialogBrowse.Filter = "(*.txt)|*.txt|All files (*.*)|*.*";
            this.btnClose.Font = new Font("Microsoft Sans Serif", 19.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
            this.btnClose.Location = new Point(330, 236);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(151, 49);
            this.btnClose.TabIndex = 19;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnBrowse);
            this.groupBox1.Controls.Add(this.filenameTextBox);
            this.groupBox1.Location = new Point(12, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(284, 127);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select which firmware to download";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 81);
            this.label3.Margin = new Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(84, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "File to download";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(14, 38);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(82, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Select Firmware";
            this.btnBrowse.Location = new Point(190, 33);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.filenameTextBox.Location = new Point(6, 91);
            this.filenameTextBox.Name = "filenameTextBox";
            this.filenameTextBox.ReadOnly = true;
            this.filenameTextBox.Size = new Size(260, 20);
            this.filenameTextBox.TabIndex = 3;
            this.statusBox.BackColor = SystemColors.Window;
            this.statusBox.Location = new Point(12, 185);
            this.statusBox.Multiline = true;
            this.statusBox.Name = "statusBox";
            this.statusBox.ReadOnly = true;
            this.statusBox.ScrollBars = ScrollBars.Vertical;
            this.statusBox.Size = new Size(284, 96);
            this.statusBox.TabIndex = 21;
            this.btnUpgrade.Enabled = false;
            this.btnUpgrade.Font = new Font("Microsoft Sans Serif", 19.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
            this.btnUpgrade.Location = new Point(330, 27);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new Size(151, 55);
            this.btnUpgrade.TabIndex = 20;
            this.btnUpgrade.Text = "Upgrade Firmware";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(496, 313);
            this.Controls.Add(this.vidLbl);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.pidLbl);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusBox);
            this.Controls.Add(this.btnUpgrade);
            this.Name = "bleFirmware";
            this.Text = "bleFirmware";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeBackgroundWorker()
        {
            this.backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorkerCheckDevice.DoWork += new DoWorkEventHandler(this.backgroundWorkerCheckDevice_DoWork);
            this.backgroundWorkerCheckDevice.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorkerCheckDevice_RunWorkerCompleted);
            // The file box is still empty here, so this first run reports "No file specified" and
            // returns false.
            this.backgroundWorker1.RunWorkerAsync(this.filenameTextBox.Text);
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.progressBar.Value = e.ProgressPercentage;
            // Every report carries a string; an empty one only moves the bar.
            if (e.UserState.ToString() != "")
            {
                this.statusBox.AppendText(e.UserState.ToString());
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Error and Cancelled are tested first because reading Result after a failed run
            // throws. The bool result is parsed back from its text, so only a run that returned
            // false starts the check worker.
            if (e.Error == null && !e.Cancelled && !Convert.ToBoolean(e.Result.ToString()))
            {
                this.backgroundWorkerCheckDevice.RunWorkerAsync();
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Nothing else starts the upgrade once a file is chosen.
            if (this.openFileDialogBrowse.ShowDialog() == DialogResult.OK)
            {
                this.filenameTextBox.Text = this.openFileDialogBrowse.FileName;
                // RunWorkerAsync throws if the worker is still busy with a send.
                if (!this.backgroundWorker1.IsBusy)
                {
                    this.backgroundWorker1.RunWorkerAsync(this.filenameTextBox.Text);
                }
            }
        }

        /// <summary>
        /// Sends the file to the keypad's BLE module in blocks over the HID link.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            string fileName = (string)e.Argument;
            if (fileName.Equals(""))
            {
                worker.ReportProgress(0, "No file specified\r\n");
                e.Result = false;
                return;
            }
            // A zero-byte file skips the loop and is still reported as sent, with a true result.
            byte[] image = File.ReadAllBytes(fileName);
            this.lengthOfFile = image.Length;
            worker.ReportProgress(0, "Sending " + this.lengthOfFile + " bytes\r\n");
            // If the block size were 16, a 40-byte file goes out as blocks at offsets 0, 16 and 32
            // holding 16, 16 and 8 bytes, with progress of 40, 80 and 100.
            for (int offset = 0; offset < this.lengthOfFile; offset += Module1.BLE_BLOCK_SIZE)
            {
                byte[] report = new byte[Module1.REPORT_LENGTH];
                int length = Math.Min(Module1.BLE_BLOCK_SIZE, this.lengthOfFile - offset);
                // In the zeroed report the offset takes four bytes at BLOCK_OFFSET in machine byte
                // order and the length one byte at BLOCK_LENGTH; a short last block leaves the
                // tail of the data area zero.
                BitConverter.GetBytes(offset).CopyTo(report, Module1.BLOCK_OFFSET);
                report[Module1.BLOCK_LENGTH] = (byte)length;
                Array.Copy(image, offset, report, Module1.BLOCK_DATA, length);
                this.status = (sbyte)Module1.SendCommand(Module1.CMD_BLE_FIRMWARE_BLOCK, report);
                if (this.status != 0)
                {
                    worker.ReportProgress(offset * 100 / this.lengthOfFile, "BLE module refused the block at " + offset + "\r\n");
                    e.Result = false;
                    return;
                }
                worker.ReportProgress((offset + length) * 100 / this.lengthOfFile, "");
            }
            worker.ReportProgress(100, "BLE firmware sent\r\n");
            e.Result = true;
        }

        private void backgroundWorkerCheckDevice_DoWork(object sender, DoWorkEventArgs e)
        {
            // This runs off the UI thread, hence the Invoke; assigning Text wipes the messages the
            // sending run left.
            this.Invoke(new MethodInvoker(() => this.statusBox.Text = "Starting\r\n"));
        }

        private void backgroundWorkerCheckDevice_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
    }
}
