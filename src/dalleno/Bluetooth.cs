/*
 * Shows the TouchLess values that the caller puts in the public fields before showing the form,
 * and on Save packs the edited values into one zeroed report sent with CMD_SET_BLE through
 * Module1.SendCommand. Save neither closes the window nor updates the fields.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace dalleno
{
    /// <summary>
    /// The TouchLess (BLE) settings that Form1.btnModifyBleParam_Click hands on, shown for editing
    /// and saved to the keypad.
    /// </summary>
    public class Bluetooth : Form
    {
        /// <summary>
        /// Read only by Bluetooth_Load, so they must be set before the form is shown.
        /// </summary>
        public string bleName;
        public string bleManufacturerData;
        public int blePowerLevel;
        public int bleEnable;

        public Bluetooth()
        {
            this.InitializeComponent();
        }

        private void Bluetooth_Load(object sender, EventArgs e)
        {
            this.nameTextBox.Text = this.bleName;
            this.manufacturerTextBox.Text = this.bleManufacturerData;
            // NumericUpDown throws if Value lies outside its -128 to 127 range, so blePowerLevel
            // must fit a signed byte.
            this.powerLevelUpDown.Value = this.blePowerLevel;
            this.enableCheckBox.Checked = this.bleEnable != 0;
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            byte[] report = new byte[Module1.REPORT_LENGTH];
            // Encoding.ASCII turns any character outside ASCII into '?'. The zeros left in report
            // pad a shorter name out to BLE_NAME_LENGTH.
            Encoding.ASCII.GetBytes(this.nameTextBox.Text).CopyTo(report, Module1.BLE_NAME);
            Encoding.ASCII.GetBytes(this.manufacturerTextBox.Text).CopyTo(report, Module1.BLE_MANUFACTURER);
            // Going through sbyte keeps a negative level's two's-complement byte: -4 goes out as
            // 0xFC.
            report[Module1.BLE_POWER] = (byte)(sbyte)this.powerLevelUpDown.Value;
            report[Module1.BLE_ENABLE] = (byte)(this.enableCheckBox.Checked ? 1 : 0);
            // SendCommand gives -1 with no open keypad or a failed transfer, and 1 when the reply
            // carries another command byte; both show the message.
            if (Module1.SendCommand(Module1.CMD_SET_BLE, report) != 0)
            {
                MessageBox.Show("TouchLess Settings-Unable to write to device.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox nameTextBox;
        private TextBox manufacturerTextBox;
        private NumericUpDown powerLevelUpDown;
        private CheckBox enableCheckBox;
        private Button saveBtn;
        private Button closeBtn;

        /// <summary>
        /// The boxes hold no more than the keypad's report carries: twenty characters of name and
        /// of manufacturer data, and a power level in one signed byte.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.nameTextBox = new TextBox();
            this.manufacturerTextBox = new TextBox();
            this.powerLevelUpDown = new NumericUpDown();
            this.enableCheckBox = new CheckBox();
            this.saveBtn = new Button();
            this.closeBtn = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.powerLevelUpDown)).BeginInit();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Name";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Text = "Manufacturer Data";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 75);
            this.label3.Name = "label3";
            this.label3.Text = "Power Level";
            this.nameTextBox.Location = new Point(130, 12);
            this.nameTextBox.MaxLength = Module1.BLE_NAME_LENGTH;
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new Size(170, 20);
            this.nameTextBox.TabIndex = 0;
            this.manufacturerTextBox.Location = new Point(130, 42);
            this.manufacturerTextBox.MaxLength = Module1.BLE_MANUFACTURER_LENGTH;
            this.manufacturerTextBox.Name = "manufacturerTextBox";
            this.manufacturerTextBox.Size = new Size(170, 20);
            this.manufacturerTextBox.TabIndex = 1;
            this.powerLevelUpDown.Location = new Point(130, 72);
            this.powerLevelUpDown.Maximum = sbyte.MaxValue;
            this.powerLevelUpDown.Minimum = sbyte.MinValue;
            this.powerLevelUpDown.Name = "powerLevelUpDown";
            this.powerLevelUpDown.Size = new Size(70, 20);
            this.powerLevelUpDown.TabIndex = 2;
            this.enableCheckBox.AutoSize = true;
            this.enableCheckBox.Location = new Point(130, 102);
            this.enableCheckBox.Name = "enableCheckBox";
            this.enableCheckBox.TabIndex = 3;
            this.enableCheckBox.Text = "TouchLess Enabled";
            this.saveBtn.Location = new Point(130, 135);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new Size(80, 30);
            this.saveBtn.TabIndex = 4;
            this.saveBtn.Text = "Save";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new EventHandler(this.saveBtn_Click);
            this.closeBtn.Location = new Point(220, 135);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new Size(80, 30);
            this.closeBtn.TabIndex = 5;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new EventHandler(this.closeBtn_Click);
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(314, 177);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.manufacturerTextBox);
            this.Controls.Add(this.powerLevelUpDown);
            this.Controls.Add(this.enableCheckBox);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.closeBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Bluetooth";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "TouchLess Settings";
            this.Load += new EventHandler(this.Bluetooth_Load);
            ((System.ComponentModel.ISupportInitialize)(this.powerLevelUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
