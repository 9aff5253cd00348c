/*
 * Runs a configuration window for a USB HID keypad through Module1. A scan opens the device and
 * reads its status, both key tables and its BLE parameters into fields, and it enables the
 * function controls only when every read succeeds. The chosen brightness and layout are kept in
 * prev_ledBrightness_index and prev_keypadType_index. The two key tables live in the static
 * keyCodeArray and multipleKeyCodeArray, which the status read, the code-table window, the
 * configuration file and Save Changes all read or overwrite. Save Changes writes these fields back
 * with two commands. Several buttons read the device again before opening a child window, so that
 * window shows what the keypad reports rather than unsaved choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace dalleno
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sizes the shared static tables once, before any instance exists, so every Form1 and
        /// every handler works on the same arrays. The key tables take their lengths from Module1,
        /// so a status report always fits the copy made in GetDeviceStatusMessage.
        /// </summary>
        static Form1()
        {
            Form1.prev_local_volume = new int[3];
            Form1.keypadArray = new string[] { "5Way Keypad", "6Way Keypad", "8Way Keypad" };
            // Indexed by the product byte of the status report when the scan builds the info text.
            // Entry 0 is blank, so a product value of 0 shows no name.
            Form1.productArray = new string[]
            {
                "          ",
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
                "450 Encoder"
            };
            // Holds ten modifier/key-code pairs in indices 0..19 as button1_Click reads them: even
            // index for the modifier, odd index for the key code, in the order Volume, Left,
            // Right, Down, Up, Enter, Horizontal, Vertical, Jack IN, Jack OUT.
            Form1.keyCodeArray = new byte[Module1.KEY_CODES_LENGTH];
            // button1_Click reads this in blocks of five bytes, one block per key, at offsets 0,
            // 5, ... 45.
            Form1.multipleKeyCodeArray = new byte[Module1.MULTI_CODES_LENGTH];
            Form1.configArray = new string[3];
        }
        /// <summary>
        /// Builds the controls only. Filling the layout list and the first scan happen later, in
        /// Form1_Load.
        /// </summary>
        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lays out the window. Every function button and combo box starts disabled until a scan
        /// succeeds, and six of the combo boxes also start hidden. Scan, Exit and firmware update
        /// stay enabled. ControlBox is false, so the window has no close box, and the Exit button
        /// and the File &gt; Exit menu are the ways out. Both of them release the HID handle. The
        /// fixed minimum and maximum sizes keep the absolute control positions valid.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.label1 = new Label();
            this.button8 = new Button();
            this.button9 = new Button();
            this.button10 = new Button();
            this.button11 = new Button();
            this.ledBrightnessCbox = new ComboBox();
            this.ledColourCbox = new ComboBox();
            this.buzzerCbox = new ComboBox();
            this.buzzerPeriodCbox = new ComboBox();
            this.keypadTypeCbox = new ComboBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.btnLoadFirmware = new Button();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.importCfgFileToolStripMenuItem = new ToolStripMenuItem();
            this.exportCfgFileToolStripMenuItem = new ToolStripMenuItem();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.statusStrip1 = new StatusStrip();
            this.richTextBox1 = new RichTextBox();
            this.button3 = new Button();
            this.openFileDialogBrowse = new OpenFileDialog();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.localVolumeSetupCbox = new ComboBox();
            this.volumeConfigCbox = new ComboBox();
            this.volumeLevelCBox = new ComboBox();
            this.btnModifyBleParam = new Button();
            this.btnBleFirmware = new Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 24F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(165, 33);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(575, 37);
            this.label1.TabIndex = 0;
            this.label1.Text = "Nimbus AudioNav Configuration Utility";
            this.label1.TextAlign = ContentAlignment.TopCenter;

            this.button8.Enabled = false;
            this.button8.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button8.Location = new Point(632, 236);
            this.button8.Margin = new Padding(2);
            this.button8.Name = "button8";
            this.button8.Size = new Size(206, 50);
            this.button8.TabIndex = 8;
            this.button8.Text = "Save Changes";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new EventHandler(this.button8_Click);

            this.button9.Enabled = false;
            this.button9.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button9.Location = new Point(330, 374);
            this.button9.Margin = new Padding(2);
            this.button9.Name = "button9";
            this.button9.Size = new Size(206, 67);
            this.button9.TabIndex = 9;
            this.button9.Text = "Reset To Factory Default";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new EventHandler(this.button9_Click);

            this.button10.FlatAppearance.MouseDownBackColor = Color.White;
            this.button10.FlatAppearance.MouseOverBackColor = Color.White;
            this.button10.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button10.Location = new Point(633, 374);
            this.button10.Margin = new Padding(2);
            this.button10.Name = "button10";
            this.button10.Size = new Size(206, 67);
            this.button10.TabIndex = 10;
            this.button10.Text = "Exit";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new EventHandler(this.button10_Click);

            this.button11.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button11.Location = new Point(27, 82);
            this.button11.Margin = new Padding(2);
            this.button11.Name = "button11";
            this.button11.Size = new Size(109, 67);
            this.button11.TabIndex = 11;
            this.button11.Text = "Scan For Device";
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Click += new EventHandler(this.button11_Click);

            this.ledBrightnessCbox.BackColor = SystemColors.Control;
            this.ledBrightnessCbox.DropDownHeight = 105;
            this.ledBrightnessCbox.Enabled = false;
            this.ledBrightnessCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ledBrightnessCbox.FormattingEnabled = true;
            this.ledBrightnessCbox.IntegralHeight = false;
            this.ledBrightnessCbox.Items.AddRange(new object[]
            {
                "LED Brightness - 0",
                "LED Brightness - 1",
                "LED Brightness - 2",
                "LED Brightness - 3",
                "LED Brightness - 4",
                "LED Brightness - 5",
                "LED Brightness - 6",
                "LED Brightness - 7",
                "LED Brightness - 8",
                "LED Brightness - 9"
            });
            this.ledBrightnessCbox.Location = new Point(330, 173);
            this.ledBrightnessCbox.Margin = new Padding(2);
            this.ledBrightnessCbox.Name = "ledBrightnessCbox";
            this.ledBrightnessCbox.Size = new Size(207, 28);
            this.ledBrightnessCbox.TabIndex = 17;
            this.ledBrightnessCbox.Text = "LED Brightness - 0";
            this.ledBrightnessCbox.SelectionChangeCommitted += new EventHandler(this.ledBrightnessCbox_SelectionChangeCommitted);
            this.ledBrightnessCbox.KeyPress += new KeyPressEventHandler(this.ledBrightnessCbox_KeyPress);

            this.ledColourCbox.BackColor = SystemColors.Control;
            this.ledColourCbox.DropDownHeight = 105;
            this.ledColourCbox.Enabled = false;
            this.ledColourCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.ledColourCbox.FormattingEnabled = true;
            this.ledColourCbox.IntegralHeight = false;
            this.ledColourCbox.Items.AddRange(new object[]
            {
                "LED Colour - Green"
            });
            this.ledColourCbox.Location = new Point(543, 0);
            this.ledColourCbox.Margin = new Padding(2);
            this.ledColourCbox.Name = "ledColourCbox";
            this.ledColourCbox.Size = new Size(207, 28);
            this.ledColourCbox.TabIndex = 18;
            this.ledColourCbox.Text = "LED Colour - White";
            this.ledColourCbox.Visible = false;
            this.ledColourCbox.SelectionChangeCommitted += new EventHandler(this.ledColourCbox_SelectionChangeCommitted);
            this.ledColourCbox.KeyPress += new KeyPressEventHandler(this.ledColourCbox_KeyPress);

            this.buzzerCbox.BackColor = SystemColors.Control;
            this.buzzerCbox.DropDownHeight = 105;
            this.buzzerCbox.Enabled = false;
            this.buzzerCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buzzerCbox.FormattingEnabled = true;
            this.buzzerCbox.IntegralHeight = false;
            this.buzzerCbox.Items.AddRange(new object[]
            {
                "Buzzer - Off",
                "Buzzer - On"
            });
            this.buzzerCbox.Location = new Point(235, 3);
            this.buzzerCbox.Margin = new Padding(2);
            this.buzzerCbox.Name = "buzzerCbox";
            this.buzzerCbox.Size = new Size(207, 28);
            this.buzzerCbox.TabIndex = 19;
            this.buzzerCbox.Text = "Buzzer - Off";
            this.buzzerCbox.Visible = false;
            this.buzzerCbox.SelectionChangeCommitted += new EventHandler(this.buzzerCbox_SelectionChangeCommitted);
            this.buzzerCbox.KeyPress += new KeyPressEventHandler(this.buzzerCbox_KeyPress);

            this.buzzerPeriodCbox.BackColor = SystemColors.Control;
            this.buzzerPeriodCbox.DropDownHeight = 105;
            this.buzzerPeriodCbox.Enabled = false;
            this.buzzerPeriodCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.buzzerPeriodCbox.FormattingEnabled = true;
            this.buzzerPeriodCbox.IntegralHeight = false;
            this.buzzerPeriodCbox.Items.AddRange(new object[]
            {
                "Buzzer Period -1",
                "Buzzer Period -2",
                "Buzzer Period -3",
                "Buzzer Period -4",
                "Buzzer Period -5",
                "Buzzer Period -6",
                "Buzzer Period -7",
                "Buzzer Period -8",
                "Buzzer Period -9"
            });
            this.buzzerPeriodCbox.Location = new Point(475, 3);
            this.buzzerPeriodCbox.Margin = new Padding(2);
            this.buzzerPeriodCbox.Name = "buzzerPeriodCbox";
            this.buzzerPeriodCbox.Size = new Size(207, 28);
            this.buzzerPeriodCbox.TabIndex = 20;
            this.buzzerPeriodCbox.Text = "Buzzer Period -0";
            this.buzzerPeriodCbox.Visible = false;
            this.buzzerPeriodCbox.SelectionChangeCommitted += new EventHandler(this.buzzerPeriodCbox_SelectionChangeCommitted);
            this.buzzerPeriodCbox.KeyPress += new KeyPressEventHandler(this.buzzerPeriodCbox_KeyPress);

            this.keypadTypeCbox.BackColor = SystemColors.Control;
            this.keypadTypeCbox.DropDownHeight = 105;
            this.keypadTypeCbox.Enabled = false;
            this.keypadTypeCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.keypadTypeCbox.FormattingEnabled = true;
            this.keypadTypeCbox.IntegralHeight = false;
            this.keypadTypeCbox.Location = new Point(27, 173);
            this.keypadTypeCbox.Margin = new Padding(2);
            this.keypadTypeCbox.Name = "keypadTypeCbox";
            this.keypadTypeCbox.Size = new Size(207, 28);
            this.keypadTypeCbox.TabIndex = 21;
            this.keypadTypeCbox.Text = "AudioNav - Layout";
            this.keypadTypeCbox.SelectedIndexChanged += new EventHandler(this.keypadTypeCbox_SelectedIndexChanged);
            this.keypadTypeCbox.SelectionChangeCommitted += new EventHandler(this.keypadTypeCbox_SelectionChangeCommitted);
            this.keypadTypeCbox.KeyPress += new KeyPressEventHandler(this.keypadTypeCbox_KeyPress);

            this.button1.Enabled = false;
            this.button1.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button1.Location = new Point(28, 251);
            this.button1.Margin = new Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new Size(206, 61);
            this.button1.TabIndex = 22;
            this.button1.Text = "Customise Code Table";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Enabled = false;
            this.button2.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button2.Location = new Point(633, 173);
            this.button2.Margin = new Padding(2);
            this.button2.Name = "button2";
            this.button2.Size = new Size(206, 44);
            this.button2.TabIndex = 25;
            this.button2.Text = "Test AudioNav";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.btnLoadFirmware.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnLoadFirmware.Location = new Point(28, 374);
            this.btnLoadFirmware.Margin = new Padding(2);
            this.btnLoadFirmware.Name = "btnLoadFirmware";
            this.btnLoadFirmware.Size = new Size(206, 67);
            this.btnLoadFirmware.TabIndex = 26;
            this.btnLoadFirmware.Text = "Update AudioNav Firmware";
            this.btnLoadFirmware.UseVisualStyleBackColor = true;
            this.btnLoadFirmware.MouseClick += new MouseEventHandler(this.btnLoadFirmware_MouseClick);

            this.menuStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.fileToolStripMenuItem,
                this.helpToolStripMenuItem
            });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new Padding(4, 2, 0, 2);
            this.menuStrip1.Size = new Size(891, 24);
            this.menuStrip1.TabIndex = 27;
            this.menuStrip1.Text = "menuStrip1";

            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.importCfgFileToolStripMenuItem,
                this.exportCfgFileToolStripMenuItem,
                this.exitToolStripMenuItem
            });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";

            this.importCfgFileToolStripMenuItem.Name = "importCfgFileToolStripMenuItem";
            this.importCfgFileToolStripMenuItem.Size = new Size(153, 22);
            this.importCfgFileToolStripMenuItem.Text = "Import Cfg File";
            this.importCfgFileToolStripMenuItem.Click += new EventHandler(this.importCfgFileToolStripMenuItem_Click);

            this.exportCfgFileToolStripMenuItem.Name = "exportCfgFileToolStripMenuItem";
            this.exportCfgFileToolStripMenuItem.Size = new Size(153, 22);
            this.exportCfgFileToolStripMenuItem.Text = "Export Cfg File";
            this.exportCfgFileToolStripMenuItem.Click += new EventHandler(this.exportCfgFileToolStripMenuItem_Click);

            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(153, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);

            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.aboutToolStripMenuItem
            });
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";

            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(274, 22);
            this.aboutToolStripMenuItem.Text = "About AudioNav Configuration Utility";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);

            this.statusStrip1.Location = new Point(0, 462);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new Padding(1, 0, 10, 0);
            this.statusStrip1.Size = new Size(891, 22);
            this.statusStrip1.TabIndex = 28;
            this.statusStrip1.Text = "statusStrip1";

            this.richTextBox1.BackColor = Color.FromArgb(192, 255, 255);
            this.richTextBox1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.richTextBox1.ForeColor = Color.DimGray;
            this.richTextBox1.Location = new Point(158, 82);
            this.richTextBox1.Margin = new Padding(2);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            this.richTextBox1.RightToLeft = RightToLeft.No;
            this.richTextBox1.Size = new Size(680, 68);
            this.richTextBox1.TabIndex = 0;
            this.richTextBox1.TabStop = false;
            this.richTextBox1.Text = "";
            this.richTextBox1.WordWrap = false;

            this.button3.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.button3.Location = new Point(330, 251);
            this.button3.Margin = new Padding(2);
            this.button3.Name = "button3";
            this.button3.Size = new Size(203, 61);
            this.button3.TabIndex = 29;
            this.button3.Text = "Reset From Configuration File";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);

            this.openFileDialogBrowse.FileName = "openFileDialogBrowse";
            this.openFileDialogBrowse.Filter = "(*.ini)|*.ini|All files (*.ini)|*.ini";

            this.folderBrowserDialog1.Description = "Select Folder - To Copy The USBAudioNavUtilityCfg.ini File";
            this.folderBrowserDialog1.SelectedPath = "C:\\";

            this.localVolumeSetupCbox.BackColor = SystemColors.Control;
            this.localVolumeSetupCbox.DropDownHeight = 105;
            this.localVolumeSetupCbox.Enabled = false;
            this.localVolumeSetupCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.localVolumeSetupCbox.FormattingEnabled = true;
            this.localVolumeSetupCbox.IntegralHeight = false;
            this.localVolumeSetupCbox.Items.AddRange(new object[]
            {
                "Set Absolute Volume",
                "Local Volume - LOW",
                "Local Volume - MID",
                "Local Volume - HIGH",
                "Local Volume - Jack In"
            });
            this.localVolumeSetupCbox.Location = new Point(172, 3);
            this.localVolumeSetupCbox.Margin = new Padding(2);
            this.localVolumeSetupCbox.Name = "localVolumeSetupCbox";
            this.localVolumeSetupCbox.Size = new Size(207, 28);
            this.localVolumeSetupCbox.TabIndex = 30;
            this.localVolumeSetupCbox.Text = "Local Volume Setup";
            this.localVolumeSetupCbox.Visible = false;

            this.volumeConfigCbox.BackColor = SystemColors.Control;
            this.volumeConfigCbox.DropDownHeight = 105;
            this.volumeConfigCbox.DropDownWidth = 300;
            this.volumeConfigCbox.Enabled = false;
            this.volumeConfigCbox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.volumeConfigCbox.FormattingEnabled = true;
            this.volumeConfigCbox.IntegralHeight = false;
            this.volumeConfigCbox.Items.AddRange(new object[]
            {
                "Local  + Jack Insertion Volume",
                "Local   +  No Jack Insertion Volume",
                "External  + Jack Insertion Volume",
                "External  + No Jack Insertion Volume"
            });
            this.volumeConfigCbox.Location = new Point(475, 3);
            this.volumeConfigCbox.Margin = new Padding(2);
            this.volumeConfigCbox.Name = "volumeConfigCbox";
            this.volumeConfigCbox.Size = new Size(207, 28);
            this.volumeConfigCbox.TabIndex = 32;
            this.volumeConfigCbox.Text = "Volume Configuration";
            this.volumeConfigCbox.Visible = false;

            this.volumeLevelCBox.BackColor = SystemColors.Control;
            this.volumeLevelCBox.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.volumeLevelCBox.FormattingEnabled = true;
            this.volumeLevelCBox.Location = new Point(310, 0);
            this.volumeLevelCBox.MaxLength = 3;
            this.volumeLevelCBox.Name = "volumeLevelCBox";
            this.volumeLevelCBox.Size = new Size(206, 28);
            this.volumeLevelCBox.TabIndex = 33;
            this.volumeLevelCBox.Text = "Select Volume Level";
            this.volumeLevelCBox.Visible = false;

            this.btnModifyBleParam.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnModifyBleParam.Location = new Point(633, 308);
            this.btnModifyBleParam.Name = "btnModifyBleParam";
            this.btnModifyBleParam.Size = new Size(205, 44);
            this.btnModifyBleParam.TabIndex = 34;
            this.btnModifyBleParam.Text = "TouchLess Settings";
            this.btnModifyBleParam.UseVisualStyleBackColor = true;
            this.btnModifyBleParam.Click += new EventHandler(this.btnModifyBleParam_Click);

            this.btnBleFirmware.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnBleFirmware.Location = new Point(332, 325);
            this.btnBleFirmware.Name = "btnBleFirmware";
            this.btnBleFirmware.Size = new Size(205, 44);
            this.btnBleFirmware.TabIndex = 35;
            this.btnBleFirmware.Text = "Update BLE Firmware";
            this.btnBleFirmware.UseVisualStyleBackColor = true;
            this.btnBleFirmware.Visible = false;
            this.btnBleFirmware.MouseClick += new MouseEventHandler(this.btnBleFirmware_MouseClick);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(891, 484);
            this.ControlBox = false;
            this.Controls.Add(this.btnBleFirmware);
            this.Controls.Add(this.btnModifyBleParam);
            this.Controls.Add(this.volumeLevelCBox);
            this.Controls.Add(this.volumeConfigCbox);
            this.Controls.Add(this.localVolumeSetupCbox);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnLoadFirmware);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.keypadTypeCbox);
            this.Controls.Add(this.buzzerPeriodCbox);
            this.Controls.Add(this.buzzerCbox);
            this.Controls.Add(this.ledColourCbox);
            this.Controls.Add(this.ledBrightnessCbox);
            this.Controls.Add(this.button11);
            this.Controls.Add(this.button10);
            this.Controls.Add(this.button9);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new Padding(2);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(907, 540);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(907, 500);
            this.Name = "Form1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Nimbus AudioNav Configuration Utility";
            this.Load += new EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Passes any open handle to Module1.hid_exit_safely before the application ends, so the
        /// keypad is not left open by the process. exitToolStripMenuItem_Click does the same.
        /// </summary>
        private unsafe void button10_Click(object sender, EventArgs e)
        {
            if (Module1.hid_handle != null)
            {
                Module1.hid_exit_safely(Module1.hid_handle);
            }
            Application.Exit();
        }
        /// <summary>
        /// Switches the function controls together after each scan. Scan, Exit and firmware update
        /// are not touched, so they stay usable with no keypad present.
        /// </summary>
        public void EnableDisableFunctionButtons(bool btnEnabled)
        {
            this.ledBrightnessCbox.Enabled = btnEnabled;
            this.keypadTypeCbox.Enabled = btnEnabled;
            this.button1.Enabled = btnEnabled;
            this.button8.Enabled = btnEnabled;
            this.button9.Enabled = btnEnabled;
            this.button2.Enabled = btnEnabled;
            this.button3.Enabled = btnEnabled;
            this.btnModifyBleParam.Enabled = btnEnabled;
            // The two volume combo boxes are forced off whatever btnEnabled is, so passing true
            // never enables them.
            this.localVolumeSetupCbox.Enabled = false;
            this.volumeConfigCbox.Enabled = false;
        }

        private void button4_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to the colour box in InitializeComponent but empty, so a colour choice is not
        /// recorded anywhere.
        /// </summary>
        private void ledColourCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Fills slots 1..5 of a key's code array from five consecutive bytes, leaving slot 0 (the
        /// single code set just before) alone. Example: offset 10 copies multipleCodeArray[10..14]
        /// into currentCode[1..5]. currentCode needs at least six slots, and multipleCodeArray
        /// needs at least offset + 5 bytes.
        /// </summary>
        private void copyMultipleKeyCode(int[] currentCode, byte[] multipleCodeArray, int offset)
        {
            for (int i = 1; i <= 5; i++)
            {
                currentCode[i] = multipleCodeArray[offset - 1 + i];
            }
        }
        /// <summary>
        /// Maps each modifier code from 224 to 231 to the ordinal 1..8, that is, the code minus
        /// 223. Example: 226 gives 3 and 231 gives 8. Any other value, such as 0, is returned
        /// unchanged, so a key with no modifier stays 0.
        /// </summary>
        private short ModifierCodeToModifierBits(int modifier)
        {
            switch (modifier)
            {
                case 224:
                    modifier = 1;
                    break;
                case 225:
                    modifier = 2;
                    break;
                case 226:
                    modifier = 3;
                    break;
                case 227:
                    modifier = 4;
                    break;
                case 228:
                    modifier = 5;
                    break;
                case 229:
                    modifier = 6;
                    break;
                case 230:
                    modifier = 7;
                    break;
                case 231:
                    modifier = 8;
                    break;
            }
            return (short)modifier;
        }
        /// <summary>
        /// base.Dispose runs in the finally block, so the form's own cleanup still happens if
        /// disposing the designer components throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        /// <summary>
        /// Customise Code Table. It reads the device first, so the tables and the layout index used
        /// below are the keypad's current ones. A layout picked in the combo box, or tables
        /// imported from a file and not yet saved, are replaced by this read before the window
        /// opens.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Load Table 
            if (GetDeviceStatusMessage() != 0 )
            {
                MessageBox.Show(("Load Table-Unable to get device status.." + Environment.NewLine), "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }
            else
            {
                // The K codes are static arrays on My4way_layout, while the M codes are instance
                // fields, so the key codes are shared with any other open code-table window.
                My4way_layout myFormInstance = new My4way_layout();
                myFormInstance.keypadTypeSelected = this.prev_keypadType_index;

                // Layout 2 (the single-code table): only slot 0 of each key is used, so the
                // multi-code text boxes, selectors and check boxes are disabled and the modifier
                // buttons are shown.
                if (this.prev_keypadType_index == 2) // AudioNav layout
                {
                    // The picture path comes from the process's current directory, not the
                    // executable's folder. Image.FromFile throws if the file is not there.
                    myFormInstance.pictureBox1.Image = Image.FromFile(Path.Combine(System.Environment.CurrentDirectory, "audiounav.jpg"));

                    myFormInstance.textBox2.Enabled = false;
                    myFormInstance.textBox3.Enabled = false;
                    myFormInstance.textBox4.Enabled = false;
                    myFormInstance.textBox5.Enabled = false;
                    myFormInstance.textBox6.Enabled = false;

                    myFormInstance.selectCode2Cbox.Enabled = false;
                    myFormInstance.selectCode3Cbox.Enabled = false;
                    myFormInstance.selectCode4Cbox.Enabled = false;
                    myFormInstance.selectCode5Cbox.Enabled = false;
                    myFormInstance.selectCode6Cbox.Enabled = false;

                    myFormInstance.modifierBtn1.Visible = true;
                    myFormInstance.modifierBtn2.Visible = true;
                    myFormInstance.modifierBtn3.Visible = true;
                    myFormInstance.modifierBtn4.Visible = true;
                    myFormInstance.modifierBtn5.Visible = true;
                    myFormInstance.modifierBtn6.Visible = true;
                    myFormInstance.modifierBtn7.Visible = true;
                    myFormInstance.modifierBtn8.Visible = true;
                    myFormInstance.modifierBtn9.Visible = true;
                    myFormInstance.modifierBtn10.Visible = true;

                    myFormInstance.checkBox1.Enabled = false;
                    myFormInstance.checkBox2.Enabled = false;
                    myFormInstance.checkBox3.Enabled = false;
                    myFormInstance.checkBox4.Enabled = false;
                    myFormInstance.checkBox5.Enabled = false;
                    myFormInstance.checkBox6.Enabled = false;
                    myFormInstance.checkBox7.Enabled = false;
                    myFormInstance.checkBox8.Enabled = false;


                    // Single-code modifiers are turned into ordinals for the modifier buttons.
                    // Example: keyCodeArray[0] = 225 gives currentM1Code = 2, and keyCodeArray[1]
                    // = 0x2C gives the label "Volume 0x2C".
                    myFormInstance.currentM1Code = ModifierCodeToModifierBits(keyCodeArray[0]);
                    My4way_layout.currentK1Code[0] = keyCodeArray[1];
                    // Values below 16 get an extra leading zero so that short codes show two hex
                    // digits. For example, 10 shows as "0x0A" and 30 shows as "0x1E".
                    if (My4way_layout.currentK1Code[0] < 16)
                    {
                        myFormInstance.key1Btn.Text = "Volume " + "0x0" + Convert.ToString(My4way_layout.currentK1Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key1Btn.Text = "Volume " + "0x" + Convert.ToString(My4way_layout.currentK1Code[0], 16).ToUpper();

                    }



                    // The same pattern repeats for each key, stepping two bytes at a time: the
                    // modifier at the even index, the key code at the next odd index.
                    myFormInstance.currentM2Code = ModifierCodeToModifierBits(keyCodeArray[2]);
                    My4way_layout.currentK2Code[0] = keyCodeArray[3];
                    if (My4way_layout.currentK2Code[0] < 16)
                    {
                        myFormInstance.key2Btn.Text = "Left " + "0x0" + Convert.ToString(My4way_layout.currentK2Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key2Btn.Text = "Left " + "0x" + Convert.ToString(My4way_layout.currentK2Code[0], 16).ToUpper();

                    }


                    myFormInstance.currentM3Code = ModifierCodeToModifierBits(keyCodeArray[4]);
                    My4way_layout.currentK3Code[0] = keyCodeArray[5];
                    if (My4way_layout.currentK3Code[0] < 16)
                    {
                        myFormInstance.key3Btn.Text = "Right " + "0x0" + Convert.ToString(My4way_layout.currentK3Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key3Btn.Text = "Right " + "0x" + Convert.ToString(My4way_layout.currentK3Code[0], 16).ToUpper();

                    }

                    myFormInstance.currentM4Code = ModifierCodeToModifierBits(keyCodeArray[6]);
                    My4way_layout.currentK4Code[0] = keyCodeArray[7];
                    if (My4way_layout.currentK4Code[0] < 16)
                    {
                        myFormInstance.key4Btn.Text = "Down " + "0x0" + Convert.ToString(My4way_layout.currentK4Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key4Btn.Text = "Down " + "0x" + Convert.ToString(My4way_layout.currentK4Code[0], 16).ToUpper();

                    }


                    myFormInstance.currentM5Code = ModifierCodeToModifierBits(keyCodeArray[8]);
                    My4way_layout.currentK5Code[0] = keyCodeArray[9];
                    if (My4way_layout.currentK5Code[0] < 16)
                    {
                        myFormInstance.key5Btn.Text = "Up " + "0x0" + Convert.ToString(My4way_layout.currentK5Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key5Btn.Text = "Up " + "0x" + Convert.ToString(My4way_layout.currentK5Code[0], 16).ToUpper();

                    }


                    myFormInstance.currentM6Code = ModifierCodeToModifierBits(keyCodeArray[10]);
                    My4way_layout.currentK6Code[0] = keyCodeArray[11];
                    if (My4way_layout.currentK6Code[0] < 16)
                    {
                        myFormInstance.key6Btn.Text = "Enter " + "0x0" + Convert.ToString(My4way_layout.currentK6Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key6Btn.Text = "Enter " + "0x" + Convert.ToString(My4way_layout.currentK6Code[0], 16).ToUpper();

                    }




                    myFormInstance.currentM7Code = ModifierCodeToModifierBits(keyCodeArray[12]);
                    My4way_layout.currentK7Code[0] = keyCodeArray[13];
                    if (My4way_layout.currentK7Code[0] < 16)
                    {
                        // Keys 7 to 10 put an extra space before "0x", so the labels read like
                        // "Horizontal  0x1E".
                        myFormInstance.key7Btn.Text = "Horizontal " + " 0x0" + Convert.ToString(My4way_layout.currentK7Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key7Btn.Text = "Horizontal " + " 0x" + Convert.ToString(My4way_layout.currentK7Code[0], 16).ToUpper();

                    }



                    myFormInstance.currentM8Code = ModifierCodeToModifierBits(keyCodeArray[14]);
                    My4way_layout.currentK8Code[0] = keyCodeArray[15];
                    if (My4way_layout.currentK8Code[0] < 16)
                    {
                        myFormInstance.key8Btn.Text = "Vertical " + " 0x0" + Convert.ToString(My4way_layout.currentK8Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key8Btn.Text = "Vertical " + " 0x" + Convert.ToString(My4way_layout.currentK8Code[0], 16).ToUpper();

                    }


                    myFormInstance.currentM9Code = ModifierCodeToModifierBits(keyCodeArray[16]);
                    My4way_layout.currentK9Code[0] = keyCodeArray[17];
                    if (My4way_layout.currentK9Code[0] < 16)
                    {
                        myFormInstance.key9Btn.Text = "Jack IN " + " 0x0" + Convert.ToString(My4way_layout.currentK9Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key9Btn.Text = "Jack IN " + " 0x" + Convert.ToString(My4way_layout.currentK9Code[0], 16).ToUpper();

                    }


                    myFormInstance.currentM10Code = ModifierCodeToModifierBits(keyCodeArray[18]);
                    My4way_layout.currentK10Code[0] = keyCodeArray[19];
                    if (My4way_layout.currentK10Code[0] < 16)
                    {
                        myFormInstance.key10Btn.Text = "Jack OUT " + " 0x0" + Convert.ToString(My4way_layout.currentK10Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key10Btn.Text = "Jack OUT " + " 0x" + Convert.ToString(My4way_layout.currentK10Code[0], 16).ToUpper();

                    }


                    // Show(this) makes the main form the owner, so the code-table window stays in
                    // front of it, but it is not modal.
                    myFormInstance.Show(this);

                }
                else if ( this.prev_keypadType_index == 5)
                {

                    myFormInstance.textBox2.Enabled = true;
                    myFormInstance.textBox3.Enabled = true;
                    myFormInstance.textBox4.Enabled = true;
                    myFormInstance.textBox5.Enabled = true;
                    myFormInstance.textBox6.Enabled = true;

                    myFormInstance.selectCode2Cbox.Enabled = true;
                    myFormInstance.selectCode3Cbox.Enabled = true;
                    myFormInstance.selectCode4Cbox.Enabled = true;
                    myFormInstance.selectCode5Cbox.Enabled = true;
                    myFormInstance.selectCode6Cbox.Enabled = true;



                    myFormInstance.modifierBtn1.Visible = false;
                    myFormInstance.modifierBtn2.Visible = false;
                    myFormInstance.modifierBtn3.Visible = false;
                    myFormInstance.modifierBtn4.Visible = false;
                    myFormInstance.modifierBtn5.Visible = false;
                    myFormInstance.modifierBtn6.Visible = false;
                    myFormInstance.modifierBtn7.Visible = false;
                    myFormInstance.modifierBtn8.Visible = false;
                    myFormInstance.modifierBtn9.Visible = false;
                    myFormInstance.modifierBtn10.Visible = false;




                    myFormInstance.checkBox1.Enabled = true;
                    myFormInstance.checkBox2.Enabled = true;
                    myFormInstance.checkBox3.Enabled = true;
                    myFormInstance.checkBox4.Enabled = true;
                    myFormInstance.checkBox5.Enabled = true;
                    myFormInstance.checkBox6.Enabled = true;
                    myFormInstance.checkBox7.Enabled = true;
                    myFormInstance.checkBox8.Enabled = true;

                    myFormInstance.pictureBox1.Image = Image.FromFile(Path.Combine(System.Environment.CurrentDirectory, "audiounav.jpg"));
                    // Unlike layout 2, the raw modifier byte is passed on without conversion. For
                    // example, 225 stays 225 here, while ModifierCodeToModifierBits would give 2.
                    myFormInstance.currentM1Code = keyCodeArray[0];
                    My4way_layout.currentK1Code[0] = keyCodeArray[1];
                    if (My4way_layout.currentK1Code[0] < 16)
                    {
                        myFormInstance.key1Btn.Text = "Volume " + "0x0" + Convert.ToString(My4way_layout.currentK1Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key1Btn.Text = "Volume " + "0x" + Convert.ToString(My4way_layout.currentK1Code[0], 16).ToUpper();

                    }
                    // Offsets step by five per key, from 0 for Volume to 45 for Jack OUT, so the
                    // ten keys read bytes 0..49 of multipleKeyCodeArray.
                    this.copyMultipleKeyCode(My4way_layout.currentK1Code, Form1.multipleKeyCodeArray, 0);
                    myFormInstance.currentM2Code = keyCodeArray[2];
                    My4way_layout.currentK2Code[0] = keyCodeArray[3];
                    if (My4way_layout.currentK2Code[0] < 16)
                    {
                        myFormInstance.key2Btn.Text = "Left " + "0x0" + Convert.ToString(My4way_layout.currentK2Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key2Btn.Text = "Left " + "0x" + Convert.ToString(My4way_layout.currentK2Code[0], 16).ToUpper();
                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK2Code, Form1.multipleKeyCodeArray, 5);
                    myFormInstance.currentM3Code = keyCodeArray[4];
                    My4way_layout.currentK3Code[0] = keyCodeArray[5];
                    if (My4way_layout.currentK3Code[0] < 16)
                    {
                        myFormInstance.key3Btn.Text = "Right " + "0x0" + Convert.ToString(My4way_layout.currentK3Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key3Btn.Text = "Right " + "0x" + Convert.ToString(My4way_layout.currentK3Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK3Code, Form1.multipleKeyCodeArray, 10);
                    myFormInstance.currentM4Code = keyCodeArray[6];
                    My4way_layout.currentK4Code[0] = keyCodeArray[7];
                    if (My4way_layout.currentK4Code[0] < 16)
                    {
                        myFormInstance.key4Btn.Text = "Down " + "0x0" + Convert.ToString(My4way_layout.currentK4Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key4Btn.Text = "Down " + "0x" + Convert.ToString(My4way_layout.currentK4Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK4Code, Form1.multipleKeyCodeArray, 15);
                    myFormInstance.currentM5Code = keyCodeArray[8];
                    My4way_layout.currentK5Code[0] = keyCodeArray[9];
                    if (My4way_layout.currentK5Code[0] < 16)
                    {
                        myFormInstance.key5Btn.Text = "Up " + "0x0" + Convert.ToString(My4way_layout.currentK5Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key5Btn.Text = "Up " + "0x" + Convert.ToString(My4way_layout.currentK5Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK5Code, Form1.multipleKeyCodeArray, 20);
                    myFormInstance.currentM6Code = keyCodeArray[10];
                    My4way_layout.currentK6Code[0] = keyCodeArray[11];
                    if (My4way_layout.currentK6Code[0] < 16)
                    {
                        myFormInstance.key6Btn.Text = "Enter " + "0x0" + Convert.ToString(My4way_layout.currentK6Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key6Btn.Text = "Enter " + "0x" + Convert.ToString(My4way_layout.currentK6Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK6Code, Form1.multipleKeyCodeArray, 25);
                    myFormInstance.currentM7Code = keyCodeArray[12];
                    My4way_layout.currentK7Code[0] = keyCodeArray[13];
                    if (My4way_layout.currentK7Code[0] < 16)
                    {
                        myFormInstance.key7Btn.Text = "Horizontal " + " 0x0" + Convert.ToString(My4way_layout.currentK7Code[0], 16).ToUpper();


                    }
                    else
                    {
                        myFormInstance.key7Btn.Text = "Horizontal " + " 0x" + Convert.ToString(My4way_layout.currentK7Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK7Code, Form1.multipleKeyCodeArray, 30);
                    myFormInstance.currentM8Code = keyCodeArray[14];
                    My4way_layout.currentK8Code[0] = keyCodeArray[15];
                    if (My4way_layout.currentK8Code[0] < 16)
                    {
                        myFormInstance.key8Btn.Text = "Vertical " + " 0x0" + Convert.ToString(My4way_layout.currentK8Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key8Btn.Text = "Vertical " + " 0x" + Convert.ToString(My4way_layout.currentK8Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK8Code, Form1.multipleKeyCodeArray, 35);
                    myFormInstance.currentM9Code = keyCodeArray[16];
                    My4way_layout.currentK9Code[0] = keyCodeArray[17];
                    if (My4way_layout.currentK9Code[0] < 16)
                    {
                        myFormInstance.key9Btn.Text = "Jack IN " + " 0x0" + Convert.ToString(My4way_layout.currentK9Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key9Btn.Text = "Jack IN " + " 0x" + Convert.ToString(My4way_layout.currentK9Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK9Code, Form1.multipleKeyCodeArray, 40);
                    myFormInstance.currentM10Code = keyCodeArray[18];
                    My4way_layout.currentK10Code[0] = keyCodeArray[19];
                    if (My4way_layout.currentK10Code[0] < 16)
                    {
                        myFormInstance.key10Btn.Text = "Jack OUT " + " 0x0" + Convert.ToString(My4way_layout.currentK10Code[0], 16).ToUpper();

                    }
                    else
                    {
                        myFormInstance.key10Btn.Text = "Jack OUT " + " 0x" + Convert.ToString(My4way_layout.currentK10Code[0], 16).ToUpper();

                    }
                    this.copyMultipleKeyCode(My4way_layout.currentK10Code, Form1.multipleKeyCodeArray, 45);
                    myFormInstance.Show(this);




                }
                else // Other Layout Type..
                {
                    // Layouts 0, 1, 3 and 4 are fixed layouts and have no editable table, so no
                    // window opens.
                    MessageBox.Show(("Please select a customise table.." + Environment.NewLine), "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }


            }
        }

        /// <summary>
        /// Updates a combo box on the thread that owns it. Called from another thread, it re-enters
        /// itself through Invoke with the same arguments and returns. Type 0 adds str to the list,
        /// or clears the list when str is empty. Type 1 sets the text, and type 2 sets
        /// SelectedIndex, which throws if sel_index is outside the list. Any other type changes
        /// nothing but still sleeps.
        /// </summary>
        private static void AddComboText(object obj, ComboBox cBox, int type, int sel_index, string str)
        {
            Form1 form = (Form1)obj;
                if (cBox.InvokeRequired)
                {
                    Form1.ComboTextCallback comboTextCallback = new Form1.ComboTextCallback(Form1.AddComboText);
                    object[] args = new object[] { form, cBox, type, sel_index, str };
                    form.Invoke(comboTextCallback, args);
                    return;
                }
                if (type == 0)
                {
                    if (str == "")
                    {
                        cBox.Items.Clear();
                    }
                    else
                    {
                        cBox.Items.Add(str);
                    }
                }
                else if (type == 1)
                {
                    cBox.Text = str;
                }
                else if (type == 2)
                {
                    // Setting SelectedIndex from code raises SelectedIndexChanged but not
                    // SelectionChangeCommitted, so it does not overwrite the prev_* fields that
                    // the commit handlers keep.
                    cBox.SelectedIndex = sel_index;
                }
                // Runs on every call, on the UI thread once marshalled. Form1_Load adds six
                // layouts, so it blocks for about 480 ms before the scan starts.
                Thread.Sleep(80);
        }

        private void label5_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gives a short label for five of the modifier codes and "NONE" for every other value.
        /// Example: 228 gives "R CTL", while 227 and 229, which ModifierCodeToModifierBits does
        /// map, both give "NONE".
        /// </summary>
        public string update_modifier(int modifier)
        {
            string text;
            if (modifier == 225)
            {
                text = "L SFT";
            }
            else if (modifier == 224)
            {
                text = "L CTL";
            }
            else if (modifier == 228)
            {
                text = "R CTL";
            }
            else if (modifier == 226)
            {
                text = "L ALT";
            }
            else if (modifier == 230)
            {
                text = "R ALT";
            }
            else
            {
                text = "NONE";
            }
            return text;
        }

        /// <summary>
        /// Places the About window at the main window's top-left corner and shows it without an
        /// owner, so it can move behind the main window.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            about form = new about();
            Point desktopLocation = base.DesktopLocation;
            form.SetDesktopLocation(desktopLocation.X, desktopLocation.Y);
            form.Show();
        }
        /// <summary>
        /// Test window. The device is read first, so the test only opens when the keypad answers.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // On screen keys..

            if (GetDeviceStatusMessage() == 0)
            {
                this.selfTestFrm = new self_test();
                // The new window gets a reference to itself. Each click creates another window,
                // and the field then points at the newest one.
                this.selfTestFrm.selfTestFrm1 = this.selfTestFrm;
                Point desktopLocation = base.DesktopLocation;
                this.selfTestFrm.SetDesktopLocation(desktopLocation.X, desktopLocation.Y);
                this.selfTestFrm.Show();
            }
            else
            {
                MessageBox.Show("Unable to get device message..Please click on Scan for and try again.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            }

        }
        /// <summary>
        /// Marks every typed character as handled, so the combo box text can only change by
        /// choosing a list item. The other KeyPress handlers below do the same for their boxes.
        /// </summary>
        private void keypadTypeCbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void ledBrightnessCbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void ledColourCbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void buzzerCbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void buzzerPeriodCbox_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private unsafe void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Module1.hid_handle != null)
            {
                Module1.hid_exit_safely(Module1.hid_handle);
            }
            Application.Exit();
        }
        private void keypadTypeCbox_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the BLE parameters again, so the settings window starts from what the keypad
        /// reports now, not from the last scan.
        /// </summary>
        private void btnModifyBleParam_Click(object sender, EventArgs e)
        {
            // Bluetooth
                if (GetBleStatusMessage() != 0 )
                {
                    MessageBox.Show("Bluetooth Parameter-Unable to get device status.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                else
                {
                    Bluetooth bluetooth = new Bluetooth();
                    bluetooth.bleName = this.bleName;
                    bluetooth.bleManufacturerData = this.bleManufacturerData;
                    // blePowerLevel is the text of a signed byte, so it always parses into
                    // -128..127. Example: report byte 0xF4 gives "-12", which becomes -12 here.
                    bluetooth.blePowerLevel = Convert.ToInt16(this.blePowerLevel);
                    bluetooth.bleEnable = this.bleEnable;
                    bluetooth.Show(this);
                }
        }
        /// <summary>
        /// Asks for confirmation and then opens the BLE firmware window with no owner. Unlike the
        /// keypad firmware button, it sends no bootloader command and leaves the HID handle open.
        /// </summary>
        private void btnBleFirmware_MouseClick(object sender, MouseEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to upgrade ble firmware?", "BLE Firmware Upgrade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                new bleFirmware().Show();
            }
        }

        /// <summary>
        /// The keypad's layouts in the order of its layout index: 2 is the single-code table and
        /// 5 the multi-code table, which button1_Click edits; the others are fixed.
        /// </summary>
        private static readonly string[] layoutArray = new string[]
        {
            "AudioNav - Layout 1",
            "AudioNav - Layout 2",
            "AudioNav - Code Table",
            "AudioNav - Layout 3",
            "AudioNav - Layout 4",
            "AudioNav - Multi Code Table"
        };

        /// <summary>
        /// Export always writes under this fixed name in the chosen folder, while import accepts
        /// any .ini file the user picks.
        /// </summary>
        private const string cfgFileName = "USBAudioNavUtilityCfg.ini";

        /// <summary>
        /// The layout list must be filled before the scan, because the scan selects
        /// prev_keypadType_index in keypadTypeCbox, and that throws when the index is past the end
        /// of the list.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            foreach (string layout in layoutArray)
            {
                AddComboText(this, this.keypadTypeCbox, 0, 0, layout);
            }
            this.button11_Click(sender, e);
        }

        /// <summary>
        /// Scan: opens the keypad again and shows what it reports.
        /// </summary>
        private unsafe void button11_Click(object sender, EventArgs e)
        {
            // Any previous handle is closed first, so scanning again does not leave the earlier
            // handle open.
            if (Module1.hid_handle != null)
            {
                Module1.hid_exit_safely(Module1.hid_handle);
            }
            Module1.hid_handle = Module1.hid_open(Module1.KEYPAD_VID, Module1.KEYPAD_PID, null);
            // Both reads must succeed. Because of the short-circuit, the BLE read is skipped when
            // the status read fails, and any failure hides the BLE firmware button and disables
            // the function controls.
            if (GetDeviceStatusMessage() != 0 || GetBleStatusMessage() != 0)
            {
                this.richTextBox1.Text = "No AudioNav keypad found.. Connect it and click on Scan For Device.";
                this.btnBleFirmware.Visible = false;
                EnableDisableFunctionButtons(false);
                return;
            }
            // productType comes straight from the status report and indexes productArray.
            this.richTextBox1.Text = "Product: " + Form1.productArray[this.productType] + "    Firmware Version: " + this.firmwareVersion + Environment.NewLine + "Serial Number: " + this.serialNumber;
            // The combo boxes are moved to the keypad's own values so that the window matches the
            // device after every scan.
            AddComboText(this, this.keypadTypeCbox, 2, this.prev_keypadType_index, "");
            AddComboText(this, this.ledBrightnessCbox, 2, this.prev_ledBrightness_index, "");
            // The BLE firmware button is shown only when the status reports BLE as installed, that
            // is, any non-zero value.
            this.btnBleFirmware.Visible = this.ble_installed != 0;
            EnableDisableFunctionButtons(true);
        }

        /// <summary>
        /// Reads the keypad's status and both key tables. Returns 0 when the keypad answered.
        /// </summary>
        public int GetDeviceStatusMessage()
        {
            // One buffer of report length serves both commands. The second command overwrites the
            // first reply, after its fields have been copied out.
            byte[] report = new byte[Module1.REPORT_LENGTH];
            if (Module1.SendCommand(Module1.CMD_GET_STATUS, report) != 0)
            {
                return 1;
            }
            // These fields are set before the second command. If the multi-code read then fails,
            // the status fields and keyCodeArray keep the new values while the method returns 1.
            this.productType = report[Module1.STATUS_PRODUCT];
            // Major and minor are joined with the minor shown as two digits. Example: major 2 and
            // minor 5 give "2.05".
            this.firmwareVersion = report[Module1.STATUS_FIRMWARE_MAJOR] + "." + report[Module1.STATUS_FIRMWARE_MINOR].ToString("D2");
            // The four serial bytes are read in the machine's byte order, and the result is padded
            // to eight digits. Example: 1234 gives "00001234".
            this.serialNumber = BitConverter.ToUInt32(report, Module1.STATUS_SERIAL).ToString("D8");
            this.temperature = report[Module1.STATUS_TEMPERATURE].ToString();
            this.prev_ledBrightness_index = report[Module1.STATUS_BRIGHTNESS];
            this.prev_keypadType_index = report[Module1.STATUS_LAYOUT];
            Array.Copy(report, Module1.STATUS_KEY_CODES, Form1.keyCodeArray, 0, Module1.KEY_CODES_LENGTH);
            if (Module1.SendCommand(Module1.CMD_GET_MULTI_CODES, report) != 0)
            {
                return 1;
            }
            Array.Copy(report, Module1.OFFSET_DATA, Form1.multipleKeyCodeArray, 0, Module1.MULTI_CODES_LENGTH);
            return 0;
        }

        /// <summary>
        /// Reads the keypad's TouchLess (BLE) parameters. Returns 0 when the keypad answered.
        /// </summary>
        public int GetBleStatusMessage()
        {
            // Builds a new buffer, so nothing from the status read carries into this reply.
            byte[] report = new byte[Module1.REPORT_LENGTH];
            if (Module1.SendCommand(Module1.CMD_GET_BLE, report) != 0)
            {
                return 1;
            }
            // Fixed-width ASCII fields padded with NUL bytes. The trailing NULs are trimmed, so a
            // shorter name has no padding at the end.
            this.bleName = Encoding.ASCII.GetString(report, Module1.BLE_NAME, Module1.BLE_NAME_LENGTH).TrimEnd('\0');
            this.bleManufacturerData = Encoding.ASCII.GetString(report, Module1.BLE_MANUFACTURER, Module1.BLE_MANUFACTURER_LENGTH).TrimEnd('\0');
            // The power byte is read as signed, so values from 128 up become negative numbers.
            this.blePowerLevel = ((sbyte)report[Module1.BLE_POWER]).ToString();
            this.bleEnable = report[Module1.BLE_ENABLE];
            this.ble_installed = report[Module1.BLE_INSTALLED];
            return 0;
        }

        /// <summary>
        /// SelectionChangeCommitted fires only on a user choice, so this records what Save Changes
        /// will write without reacting to selections made from code.
        /// </summary>
        private void ledBrightnessCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.prev_ledBrightness_index = this.ledBrightnessCbox.SelectedIndex;
        }

        /// <summary>
        /// The layout index stored here chooses the branch in button1_Click. The next device read
        /// replaces it.
        /// </summary>
        private void keypadTypeCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            this.prev_keypadType_index = this.keypadTypeCbox.SelectedIndex;
        }

        private void buzzerCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        private void buzzerPeriodCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Save Changes: writes the brightness, the layout and both key tables to the keypad.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            // A new buffer is zero-filled, so every byte other than brightness, layout and key
            // codes goes to the keypad as 0.
            byte[] settings = new byte[Module1.REPORT_LENGTH];
            settings[Module1.STATUS_BRIGHTNESS] = (byte)this.prev_ledBrightness_index;
            settings[Module1.STATUS_LAYOUT] = (byte)this.prev_keypadType_index;
            // Written at the same offsets GetDeviceStatusMessage reads from, so a read followed by
            // a save sends the tables back unchanged.
            Form1.keyCodeArray.CopyTo(settings, Module1.STATUS_KEY_CODES);
            byte[] codes = new byte[Module1.REPORT_LENGTH];
            Form1.multipleKeyCodeArray.CopyTo(codes, Module1.OFFSET_DATA);
            // The short-circuit skips the multi-code write when the settings write fails. If only
            // the second write fails, the keypad keeps the new settings and its old multi-code
            // table.
            if (Module1.SendCommand(Module1.CMD_SET_SETTINGS, settings) != 0 || Module1.SendCommand(Module1.CMD_SET_MULTI_CODES, codes) != 0)
            {
                MessageBox.Show("Save Changes-Unable to write to device.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Reset To Factory Default: the keypad restores its defaults, then the window is scanned
        /// again.
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            // The scan runs whether the command succeeded or not, so after a failure the window
            // still refreshes and may disable its controls.
            if (Module1.SendCommand(Module1.CMD_FACTORY_DEFAULT, new byte[Module1.REPORT_LENGTH]) != 0)
            {
                MessageBox.Show("Reset To Factory Default-Unable to reach device.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            this.button11_Click(sender, e);
        }

        /// <summary>
        /// Export Cfg File.
        /// </summary>
        private void exportCfgFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // File.WriteAllLines replaces any existing file of the same name in the chosen folder
            // without asking.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                WriteCfgFile(Path.Combine(this.folderBrowserDialog1.SelectedPath, cfgFileName));
            }
        }

        /// <summary>
        /// Import Cfg File: the file's settings go into the window, ready for Save Changes.
        /// </summary>
        private void importCfgFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.openFileDialogBrowse.ShowDialog() == DialogResult.OK)
            {
                // Only the fields and combo boxes change. Nothing reaches the keypad until Save
                // Changes is clicked.
                ReadCfgFile(this.openFileDialogBrowse.FileName);
            }
        }

        /// <summary>
        /// Reset From Configuration File: the file's settings are written to the keypad at once.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            // ReadCfgFile runs only after OK is chosen, and an invalid file stops here, so nothing
            // is saved or scanned again.
            if (this.openFileDialogBrowse.ShowDialog() == DialogResult.OK && ReadCfgFile(this.openFileDialogBrowse.FileName))
            {
                // The save comes before the scan, so the window then shows what the keypad reports
                // after the write.
                this.button8_Click(sender, e);
                this.button11_Click(sender, e);
            }
        }

        /// <summary>
        /// Writes four key=value lines that ReadCfgFile accepts back. The byte tables are written
        /// as uppercase hex with no separators. Example: bytes {0xE1, 0x2C} are written as "E12C".
        /// </summary>
        private void WriteCfgFile(string path)
        {
            File.WriteAllLines(path, new string[]
            {
                "LedBrightness=" + this.prev_ledBrightness_index,
                "KeypadType=" + this.prev_keypadType_index,
                "KeyCodes=" + BitConverter.ToString(Form1.keyCodeArray).Replace("-", ""),
                "MultipleKeyCodes=" + BitConverter.ToString(Form1.multipleKeyCodeArray).Replace("-", "")
            });
        }

        /// <summary>
        /// Puts a configuration file's settings into the window. A file that lacks a setting or
        /// holds a value out of range is refused with a message, and nothing changes.
        /// </summary>
        private bool ReadCfgFile(string path)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            // A line without '=', or one that starts with '=', is skipped. Keys and values are
            // trimmed, and when a key repeats, its last line wins.
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                {
                    settings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            string brightnessText, layoutText, keyCodesText, multipleKeyCodesText;
            int brightness, layout;
            // The parsed values go into new arrays and locals first, so a file that fails any
            // check leaves the shared tables and fields as they were.
            byte[] keyCodes = new byte[Form1.keyCodeArray.Length];
            byte[] multipleKeyCodes = new byte[Form1.multipleKeyCodeArray.Length];
            // Brightness must be within the brightness list (0..9), and the layout must be within
            // layoutArray (0..5). Each table must be hex of exactly twice its byte length. The
            // checks short-circuit in this order.
            if (!settings.TryGetValue("LedBrightness", out brightnessText) || !int.TryParse(brightnessText, out brightness) || brightness < 0 || brightness >= this.ledBrightnessCbox.Items.Count ||
                !settings.TryGetValue("KeypadType", out layoutText) || !int.TryParse(layoutText, out layout) || layout < 0 || layout >= layoutArray.Length ||
                !settings.TryGetValue("KeyCodes", out keyCodesText) || !HexToBytes(keyCodesText, keyCodes) ||
                !settings.TryGetValue("MultipleKeyCodes", out multipleKeyCodesText) || !HexToBytes(multipleKeyCodesText, multipleKeyCodes))
            {
                MessageBox.Show("Configuration file is not valid.." + Environment.NewLine + path, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            this.prev_ledBrightness_index = brightness;
            this.prev_keypadType_index = layout;
            keyCodes.CopyTo(Form1.keyCodeArray, 0);
            multipleKeyCodes.CopyTo(Form1.multipleKeyCodeArray, 0);
            // Selecting from code does not raise SelectionChangeCommitted, so the prev_* values
            // set above are not rewritten by these selections.
            AddComboText(this, this.ledBrightnessCbox, 2, brightness, "");
            AddComboText(this, this.keypadTypeCbox, 2, layout, "");
            return true;
        }

        /// <summary>
        /// Fills bytes from hex text of exactly two digits a byte; false for any other text.
        /// </summary>
        private static bool HexToBytes(string hex, byte[] bytes)
        {
            // Two hex digits per byte. Example: a 20-byte table needs exactly 40 characters, and
            // 39 or 41 are refused.
            if (hex.Length != bytes.Length * 2)
            {
                return false;
            }
            for (int i = 0; i < bytes.Length; i++)
            {
                // AllowHexSpecifier takes upper- or lowercase digits with no "0x" prefix. For
                // example, "e1" and "E1" both give 225. On failure, bytes before this point are
                // already filled, which the caller discards.
                if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.AllowHexSpecifier, null, out bytes[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Restarts an open keypad in its bootloader and releases it, then opens the firmware
        /// window for the product that selectProduct gives.
        /// </summary>
        private unsafe void btnLoadFirmware_MouseClick(object sender, MouseEventArgs e)
        {
            if (Module1.hid_handle != null)
            {
                // The command's result is not checked. The handle is closed right after, so the
                // firmware window starts without this form's connection.
                Module1.SendCommand(Module1.CMD_ENTER_BOOTLOADER, new byte[Module1.REPORT_LENGTH]);
                Module1.hid_exit_safely(Module1.hid_handle);
            }
            firmware_upgrade firmwareUpgrade = new firmware_upgrade();
            firmwareUpgrade.selectProduct(selectProduct.get_selected_product());
            firmwareUpgrade.Show();
        }

        /// <summary>
        /// Has the same signature as AddComboText, so Invoke can call that method again on the UI
        /// thread with the same five arguments.
        /// </summary>
        public delegate void ComboTextCallback(object obj, ComboBox cBox, int type, int sel_index, string str);

        private ComboBox ledBrightnessCbox;

        private ComboBox ledColourCbox;

        private ComboBox buzzerCbox;

        private ComboBox buzzerPeriodCbox;

        private ComboBox keypadTypeCbox;

        private Button button1;

        private Button button2;

        private Button btnLoadFirmware;

        private MenuStrip menuStrip1;

        private ToolStripMenuItem fileToolStripMenuItem;

        private ToolStripMenuItem importCfgFileToolStripMenuItem;

        private ToolStripMenuItem helpToolStripMenuItem;

        private ToolStripMenuItem aboutToolStripMenuItem;

        private StatusStrip statusStrip1;

        private RichTextBox richTextBox1;

        private Button button3;

        private ToolStripMenuItem exportCfgFileToolStripMenuItem;

        private OpenFileDialog openFileDialogBrowse;

        private ToolStripMenuItem exitToolStripMenuItem;

        private FolderBrowserDialog folderBrowserDialog1;

        private ComboBox localVolumeSetupCbox;

        private ComboBox volumeConfigCbox;

        private ComboBox volumeLevelCBox;

        private Button btnModifyBleParam;

        private Button btnBleFirmware;

        private Label label1;

        private Button button8;

        private Button button9;

        private Button button10;

        private Button button11;

        private IContainer components;

        /// <summary>
        /// Index into ledBrightnessCbox. It is set by the device read, a user choice or a
        /// configuration file, and written to the keypad by Save Changes.
        /// </summary>
        public int prev_ledBrightness_index;

        public int prev_ledColour_index;

        public int prev_buzzer_index;

        public int prev_buzzerPeriod_index;

        /// <summary>
        /// Index into layoutArray. It is set the same ways as the brightness index, and
        /// button1_Click branches on values 2 and 5.
        /// </summary>
        public int prev_keypadType_index;

        public int prev_options_fitted;

        public int noOfWayKeypad;

        public int prev_absolute_volume;

        public int prev_jack_insertion_volume;

        public static int[] prev_local_volume;

        public int prev_jack_status;

        public int prev_HV_status;

        public int prev_volume_configuration;

        /// <summary>
        /// Text of the form major.minor, with the minor part always two digits.
        /// </summary>
        public string firmwareVersion;

        public string serialNumber;

        public string temperature;

        public string bleName;

        public string bleManufacturerData;

        /// <summary>
        /// Kept as text of a signed byte and converted to a number when the BLE settings window
        /// opens.
        /// </summary>
        public string blePowerLevel;

        public int bleEnable;

        public self_test selfTestFrm;

        public string Jack_status;

        public string HV_status;

        public bool multicodeInstalled;

        /// <summary>
        /// Non-zero shows the BLE firmware button after a successful scan.
        /// </summary>
        public int ble_installed;

        public static string[] keypadArray;

        public static string[] productArray;

        /// <summary>
        /// Product byte from the status report, used to index productArray.
        /// </summary>
        public int productType;

        /// <summary>
        /// Static, so one table is shared by every Form1. It is replaced by each device read and by
        /// each valid configuration file.
        /// </summary>
        public static byte[] keyCodeArray;

        /// <summary>
        /// Static like keyCodeArray. Save Changes sends it with its own command after the settings.
        /// </summary>
        public static byte[] multipleKeyCodeArray;

        public static string[] configArray;
    }
}
