/*
 * A Windows Forms dialog that counts the USB devices matching a VID and PID read from resources,
 * lets the user pick a firmware text file, and programs that file into one device through
 * Module1's bootloader calls. Two BackgroundWorkers split the work: one counts devices and sets
 * the label and buttons, and the other opens, programs and resets the device while it reports
 * progress text. A count starts once the window handle exists and the device notifications are
 * registered. Counts also follow device arrival or removal messages and each upgrade. When a
 * worker is busy, a static flag queues one more count.
 */
namespace dalleno
{
    public partial class firmware_upgrade : System.Windows.Forms.Form
    {
        /// <summary>
        /// Windows device-change message and the two wParam values that ParseMessages reacts to;
        /// other wParam values are ignored.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        public static int ledBrightness;
        public static int keypadType;
        public static byte[] key_codes = new byte[Module1.KEY_CODES_LENGTH];
        public static string serialNumber;
        /// <summary>
        /// Indexed by selectedProduct only to build progress text, so selectedProduct must stay
        /// within 0..11 or the upgrade worker throws and reports failure.
        /// </summary>
        public static string[] productArray = new[]{"NOT AVAILABLE",
            "AudioNav(169)",
            "AudioNavEF",
            "NavPad",
            "AudioCom",
            "MAS",
            "1600Keypad",
            "Navbar",
            "NavbarSF",
            "AudioSystem",
            "AudioNav(168)",
            "450 Encoder"};
        protected static int selectedProduct;
        /// <summary>
        /// Hex strings with a "0x" prefix, padded to four digits; every use strips "0x" and parses
        /// the rest in base 16.
        /// </summary>
        protected static string myVID;
        protected static string myPID;
        /// <summary>
        /// Parsed as a decimal UInt32 when the device is opened.
        /// </summary>
        protected static string myDeviceIndex = "0";
        private System.Windows.Forms.ProgressBar progressBar;
        protected static uint numberOfUSBDevicesConnected = 0;
        /// <summary>
        /// Set when a count is requested while a worker is busy; only the count worker's completion
        /// clears it and starts the queued count.
        /// </summary>
        protected static bool scanDeviceAgain = false;
        /// <summary>
        /// TickCount is cast to uint so the subtraction wraps across rollover: start 0xFFFFFF00 and
        /// stop 0x100 give 0x200, which is 512 ms.
        /// </summary>
        protected static uint startProgramTime;
        protected static uint stopProgramTime;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label vidLbl;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label pidLbl;
        private System.Windows.Forms.Label labelNumOfDevices;
        private System.Windows.Forms.Label label3;
        protected static uint totalProgramTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.TextBox filenameTextBox;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.TextBox statusBox;
        private System.Windows.Forms.OpenFileDialog openFileDialogBrowse;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCheckDevice;
        private System.ComponentModel.Container components;

        //Form overrides dispose to clean up the component list.
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes sure the base form is disposed even if unregistering the
            // notification throws.
            if (disposing)
            {
                try
                {
                    ReleaseResources();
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

        public firmware_upgrade()
        {
            // If any init step throws, the form is disposed in the finally block before the
            // exception leaves the constructor.
            bool constructed = false;

            try
            {
                InitializeComponent();
                // Must follow InitializeComponent because it writes into vidLbl and pidLbl.
                InitializeVidPidFirmware();

                // set background worker.
                InitializeBackgroundWorker();
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Copies the low byte of each UTF-16 char into the buffer and writes no terminator, so the
        /// caller must supply at least str.Length bytes; for example, "AB" writes 0x41, 0x42, and
        /// an empty string writes nothing.
        /// </summary>
        private unsafe void StringToChar(string str, byte* character)
        {
            int n;

            if (0 < str.Length)
            {
                for (n = 0; n < str.Length; n++)
                {
                    *(sbyte*)(n + character) = (sbyte)str[n];
                }
            }
            // Keeps the form reachable until the method ends; the same call closes most methods
            // here.
            System.GC.KeepAlive(this);
        }

        private unsafe byte RegisterUSBDevice(void* hWnd)
        {
            // Zero means success, as OnHandleCreated treats it.
            byte result = Module1.BSL_RegisterUSBDeviceNotification(hWnd);

            System.GC.KeepAlive(this);
            return result;
        }

        private byte UnRegisterUSBDevice()
        {
            byte result = Module1.BSL_UnRegisterUSBDeviceNotification();

            System.GC.KeepAlive(this);
            return result;
        }

        private void ReleaseResources()
        {
            // Runs even when registration in OnHandleCreated returned an error.
            UnRegisterUSBDevice();
            if (components != null)
            {
                components.Dispose();
            }
            System.GC.KeepAlive(this);
        }


        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            groupBox1 = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            btnBrowse = new System.Windows.Forms.Button();
            filenameTextBox = new System.Windows.Forms.TextBox();
            btnClose = new System.Windows.Forms.Button();
            btnUpgrade = new System.Windows.Forms.Button();
            statusBox = new System.Windows.Forms.TextBox();
            openFileDialogBrowse = new System.Windows.Forms.OpenFileDialog();
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            backgroundWorkerCheckDevice = new System.ComponentModel.BackgroundWorker();
            progressBar = new System.Windows.Forms.ProgressBar();
            label2 = new System.Windows.Forms.Label();
            vidLbl = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            pidLbl = new System.Windows.Forms.Label();
            labelNumOfDevices = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // 
            // GroupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(btnBrowse);
            groupBox1.Controls.Add(filenameTextBox);
            groupBox1.Location = new System.Drawing.Point(10, 18);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(284, 127);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Select which firmware to download";
            // 
            // Label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 81);
            label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(84, 13);
            label3.TabIndex = 6;
            label3.Text = "File to download";
            // 
            // Label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(14, 38);
            label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(82, 13);
            label1.TabIndex = 5;
            label1.Text = "Select Firmware";
            // 
            // btnBrowse
            // 
            btnBrowse.Enabled = false;
            btnBrowse.Location = new System.Drawing.Point(190, 33);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new System.Drawing.Size(75, 23);
            btnBrowse.TabIndex = 4;
            btnBrowse.Text = "&Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new System.EventHandler(btnBrowse_Click);
            // 
            // filenameTextBox
            // 
            filenameTextBox.Location = new System.Drawing.Point(6, 91);
            filenameTextBox.Name = "filenameTextBox";
            filenameTextBox.ReadOnly = true;
            filenameTextBox.Size = new System.Drawing.Size(260, 20);
            filenameTextBox.TabIndex = 3;
            // 
            // btnClose
            // 
            btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 19.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnClose.Location = new System.Drawing.Point(306, 238);
            btnClose.Name = "btnClose";
            btnClose.Size = new System.Drawing.Size(151, 49);
            btnClose.TabIndex = 3;
            btnClose.Text = "&Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.MouseClick += new System.Windows.Forms.MouseEventHandler(btnClose_MouseClick);
            // 
            // btnUpgrade
            // 
            btnUpgrade.Enabled = false;
            btnUpgrade.Font = new System.Drawing.Font("Microsoft Sans Serif", 19.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            btnUpgrade.Location = new System.Drawing.Point(306, 29);
            btnUpgrade.Name = "btnUpgrade";
            btnUpgrade.Size = new System.Drawing.Size(151, 55);
            btnUpgrade.TabIndex = 4;
            btnUpgrade.Text = "Upgrade Firmware";
            btnUpgrade.UseVisualStyleBackColor = true;
            btnUpgrade.MouseClick += new System.Windows.Forms.MouseEventHandler(btnUpgrade_MouseClick);
            // 
            // statusBox
            // 
            statusBox.BackColor = System.Drawing.SystemColors.Window;
            statusBox.Location = new System.Drawing.Point(10, 178);
            statusBox.Multiline = true;
            statusBox.Name = "statusBox";
            statusBox.ReadOnly = true;
            statusBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            statusBox.Size = new System.Drawing.Size(284, 96);
            statusBox.TabIndex = 10;
            // 
            // openFileDialogBrowse
            // 
            openFileDialogBrowse.FileName = "openFileDialogBrowse";
            openFileDialogBrowse.Filter = "(*.txt)|*.txt|All files (*.*)|*.*";
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerReportsProgress = true;
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(10, 149);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(447, 23);
            progressBar.Step = 5;
            progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            progressBar.TabIndex = 12;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(14, 286);
            label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(25, 13);
            label2.TabIndex = 13;
            label2.Text = "VID";
            // 
            // vidLbl
            // 
            vidLbl.AutoSize = true;
            vidLbl.Location = new System.Drawing.Point(40, 286);
            vidLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            vidLbl.Name = "vidLbl";
            vidLbl.Size = new System.Drawing.Size(0, 13);
            vidLbl.TabIndex = 14;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(111, 286);
            label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(25, 13);
            label4.TabIndex = 15;
            label4.Text = "PID";
            // 
            // pidLbl
            // 
            pidLbl.AutoSize = true;
            pidLbl.Location = new System.Drawing.Point(150, 286);
            pidLbl.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            pidLbl.Name = "pidLbl";
            pidLbl.Size = new System.Drawing.Size(31, 13);
            pidLbl.TabIndex = 16;
            pidLbl.Text = "        ";
            // 
            // labelNumOfDevices
            // 
            labelNumOfDevices.AutoSize = true;
            labelNumOfDevices.Location = new System.Drawing.Point(304, 193);
            labelNumOfDevices.Name = "labelNumOfDevices";
            labelNumOfDevices.Size = new System.Drawing.Size(110, 13);
            labelNumOfDevices.TabIndex = 17;
            labelNumOfDevices.Text = "Searching for devices";
            // 
            // firmware_upgrade
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(500, 319);
            Controls.Add(labelNumOfDevices);
            Controls.Add(pidLbl);
            Controls.Add(label4);
            Controls.Add(vidLbl);
            Controls.Add(label2);
            Controls.Add(progressBar);
            Controls.Add(statusBox);
            Controls.Add(btnUpgrade);
            Controls.Add(btnClose);
            Controls.Add(groupBox1);
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(516, 358);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(516, 358);
            Name = "firmware_upgrade";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Storm AudioNav Firmware Upgrade";
            Load += new System.EventHandler(firmware_upgrade_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        /// <summary>
        /// Both values come from the resources of the Firmware type; a missing entry gives null and
        /// padHexStringValue then throws.
        /// </summary>
        private void InitializeVidPidFirmware()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Firmware));

            myVID = resources.GetString("VID");
            myVID = padHexStringValue(myVID);
            vidLbl.Text = myVID;

            myPID = resources.GetString("PID");
            myPID = padHexStringValue(myPID);
            pidLbl.Text = myPID;
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Assumes a two-character prefix and inserts zeros after it to reach six characters: "0x1"
        /// becomes "0x0001", "0x12" becomes "0x0012", "0x123" becomes "0x0123", and longer strings
        /// are unchanged. Strings shorter than two characters make Insert throw.
        /// </summary>
        private string padHexStringValue(string hexString)
        {
            if (hexString.Length < 4)
            {
                hexString = hexString.Insert(2, "000");
            }
            else
            {
                if (hexString.Length < 5)
                {
                    hexString = hexString.Insert(2, "00");
                }
                else
                {
                    if (hexString.Length < 6)
                    {
                        hexString = hexString.Insert(2, "0");
                    }
                }
            }

            System.GC.KeepAlive(this);
            return hexString;
        }

        /// <summary>
        /// backgroundWorker1 has progress reporting enabled in InitializeComponent; the count
        /// worker reports none.
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            backgroundWorker1.ProgressChanged += backgroundWorker1_ProgressChanged;
            backgroundWorker1.RunWorkerCompleted += backgroundWorker1_RunWorkerCompleted;
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;

            backgroundWorkerCheckDevice.DoWork += backgroundWorkerCheckDevice_DoWork;
            backgroundWorkerCheckDevice.RunWorkerCompleted += backgroundWorkerCheckDevice_RunWorkerCompleted;
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Stores the index into productArray with no range check.
        /// </summary>
        public void selectProduct(int product)
        {
            selectedProduct = product;
        }

        private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // The bar keeps its default 0..100 range, and every value reported here (0, 10, 20,
            // 90, 100) fits it. A report of 0 after an error empties the bar.
            progressBar.Value = e.ProgressPercentage;

            // Every ReportProgress call in this class passes a string, so UserState is never null
            // here.
            if (e.UserState.ToString() != "")
            {
                statusBox.AppendText(e.UserState.ToString());
            }

            System.GC.KeepAlive(this);
        }

        private void backgroundWorkerCheckDevice_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on a pool thread; "0x00AB" is stripped to "00AB" and parsed as 171. The boxed
            // count is read back through ToString on completion.
            e.Result = Module1.BSL_NumOfUSBDevices(System.Convert.ToUInt16(myVID.Replace("0x", ""), 16), System.Convert.ToUInt16(myPID.Replace("0x", ""), 16));
            System.GC.KeepAlive(this);
        }

        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            var my_backgroundWorker = sender as System.ComponentModel.BackgroundWorker;

            // The path comes from the text box through RunWorkerAsync; an empty path reports a
            // message and returns false instead of starting the upgrade.
            if (!((string)e.Argument).Equals(""))
            {
                CustomSelectedFirmware((string)e.Argument, my_backgroundWorker, e);
            }
            else
            {
                my_backgroundWorker.ReportProgress(0, "No file specified\r\n");
                e.Result = false;
            }


            System.GC.KeepAlive(this);
        }


        private void backgroundWorkerCheckDevice_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An error or cancel leaves the label and buttons as they were, but a queued count
            // still starts below.
            if ((e.Error == null && !e.Cancelled))
            {
                numberOfUSBDevicesConnected = System.Convert.ToUInt32(e.Result.ToString());
                string numOfDevicesString = null;
                if (numberOfUSBDevicesConnected > 0)
                {
                    numOfDevicesString = "Found " + numberOfUSBDevicesConnected + " device";
                    if (numberOfUSBDevicesConnected > 1)
                    {
                        numOfDevicesString = "Found " + numberOfUSBDevicesConnected + " devices";
                    }

                    // Upgrade stays disabled after any count until a file is chosen again through
                    // Browse. The count is unsigned, so zero is the only other case.
                    btnUpgrade.Enabled = false;
                    btnBrowse.Enabled = true;
                }
                else if (numberOfUSBDevicesConnected == 0)
                {
                    numOfDevicesString = "No device connected";

                    btnUpgrade.Enabled = false;
                    btnBrowse.Enabled = false;
                }

                labelNumOfDevices.Text = numOfDevicesString;
            }

            // Only one queued count runs, however many notifications came in while busy.
            if (scanDeviceAgain)
            {
                scanDeviceAgain = false;
                backgroundWorkerCheckDevice.RunWorkerAsync();
            }

            System.GC.KeepAlive(this);
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            if (openFileDialogBrowse.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filenameTextBox.Text = openFileDialogBrowse.FileName;
                btnUpgrade.Enabled = true;
            }
        }

        /// <summary>
        /// Opens device myDeviceIndex of myVID and myPID in its bootloader, programs the TI-TXT
        /// file into it and restarts it. e.Result is true on success.
        /// </summary>
        private unsafe void CustomSelectedFirmware(string fileName, System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
        {
            // The native copy of fileName reached through nativeFileName is tied to context, and
            // the using block bounds its lifetime to this method, so BSL_ProgramTxtFile must
            // finish before the block exits.
            using (var context = new msclr.interop.marshal_context())
            {
                char* nativeFileName;
                context._clean_up_list.AddLast(new msclr.interop.NativeStringHandle(&nativeFileName, fileName));

                // Progress steps are 10 for open, 20 for program, 90 for reset and 100 for done.
                worker.ReportProgress(10, "Opening " + productArray[selectedProduct] + " device " + myDeviceIndex + "\r\n");
                // Zero is success; each later step runs only while status stays zero, so the first
                // nonzero code is the one reported. For example, an open returning 3 skips
                // programming and reset and reports "Bootloader error 3".
                byte status = Module1.BSL_OpenDevice(System.Convert.ToUInt16(myVID.Replace("0x", ""), 16), System.Convert.ToUInt16(myPID.Replace("0x", ""), 16), System.Convert.ToUInt32(myDeviceIndex));
                if (status == 0)
                {
                    worker.ReportProgress(20, "Programming " + fileName + "\r\n");
                    // Only the programming call is timed; when open fails, totalProgramTime keeps
                    // its old value but is not reported.
                    startProgramTime = (uint)System.Environment.TickCount;
                    status = Module1.BSL_ProgramTxtFile(nativeFileName);
                    stopProgramTime = (uint)System.Environment.TickCount;
                    totalProgramTime = stopProgramTime - startProgramTime;
                }
                if (status == 0)
                {
                    worker.ReportProgress(90, "Restarting " + productArray[selectedProduct] + "\r\n");
                    status = Module1.BSL_ResetDevice();
                }
                if (status == 0)
                {
                    worker.ReportProgress(100, "Programmed in " + totalProgramTime + " ms\r\n");
                    e.Result = true;
                }
                else
                {
                    worker.ReportProgress(0, "Bootloader error " + status + "\r\n");
                    e.Result = false;
                }
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // e.Error is tested first because reading e.Result after DoWork threw would rethrow
            // that exception.
            if (e.Error == null && (bool)e.Result)
            {
                statusBox.AppendText("Firmware upgrade done\r\n");
            }
            else
            {
                statusBox.AppendText("Firmware upgrade failed\r\n");
            }

            // The bootloader leaves or stays, so the devices are counted again.
            if (!backgroundWorkerCheckDevice.IsBusy)
            {
                backgroundWorkerCheckDevice.RunWorkerAsync();
            }
            else
            {
                scanDeviceAgain = true;
            }
        }

        private void btnUpgrade_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Disabling the button stops a second RunWorkerAsync on the busy worker, which would
            // throw. Nothing here enables it again; only a count or Browse changes it.
            btnUpgrade.Enabled = false;
            statusBox.Text = "Starting\r\n";

            backgroundWorker1.RunWorkerAsync(filenameTextBox.Text);
            System.GC.KeepAlive(this);
        }

        private void btnClose_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The message box blocks until dismissed, and only then is the form closed.
            System.Windows.Forms.MessageBox.Show("Please Click on Scan for." + System.Environment.NewLine, "Storm EZKey", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            Close();
        }

        protected override unsafe void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);

            // Registration needs the window handle, so it follows base.OnHandleCreated. On failure
            // no first count starts and the buttons stay disabled.
            if (RegisterUSBDevice((void*)this.Handle) == 0)
            {
                backgroundWorkerCheckDevice.RunWorkerAsync();
            }
            else
            {
                labelNumOfDevices.Text = "ERROR: Unable to register device";
            }

            System.GC.KeepAlive(this);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Device messages are checked first, and the message still reaches default handling
            // unchanged.
            ParseMessages(ref m);
            base.WndProc(ref m);
        }

        private void ParseMessages(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                switch (m.WParam.ToInt32())
                {
                    case DBT_DEVICEARRIVAL:
                        {
                            // A count starts only when neither worker is busy. During an upgrade
                            // the flag is set instead; the upgrade's completion then starts a
                            // count, and that count's completion runs one more.
                            if (!backgroundWorker1.IsBusy && !backgroundWorkerCheckDevice.IsBusy)
                            {
                                backgroundWorkerCheckDevice.RunWorkerAsync();
                            }
                            else
                            {
                                scanDeviceAgain = true;
                            }

                            break;
                        }

                    // Removal follows the same rule as arrival.
                    case DBT_DEVICEREMOVECOMPLETE:
                        {
                            if (!backgroundWorker1.IsBusy && !backgroundWorkerCheckDevice.IsBusy)
                            {
                                backgroundWorkerCheckDevice.RunWorkerAsync();
                            }
                            else
                            {
                                scanDeviceAgain = true;
                            }

                            break;
                        }
                }
            }
            System.GC.KeepAlive(this);
        }

        private void firmware_upgrade_Load(object sender, System.EventArgs e)
        {
        }
    }
}
