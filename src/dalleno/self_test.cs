/*
 * Polls the keypad every 100 ms with CMD_GET_KEYS through Module1.SendCommand, and colours each of
 * the ten key labels green while its bit in the reply is set. A failed or refused poll leaves the
 * labels as they were until the next tick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace dalleno
{
    /// <summary>
    /// Shows the ten keys on screen and marks those held down on the keypad, asking it again on
    /// every tick of timer1 while the window is open.
    /// </summary>
    public class self_test : Form
    {
        public self_test selfTestFrm1;

        private Label[] keyLabels;

        public self_test()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A Windows Forms Timer ticks on the UI thread, so the labels can be set here. Each poll
        /// can wait up to READ_TIMEOUT_MS, and the window does not respond meanwhile.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            byte[] report = new byte[Module1.REPORT_LENGTH];
            if (Module1.SendCommand(Module1.CMD_GET_KEYS, report) != 0)
            {
                return;
            }
            // Label index k follows bit k, so a value of 0x0021 lights Volume (bit 0) and Enter
            // (bit 5).
            int keysDown = BitConverter.ToUInt16(report, Module1.KEYS_DOWN);
            for (int key = 0; key < this.keyLabels.Length; key++)
            {
                this.keyLabels[key].BackColor = (keysDown & (1 << key)) != 0 ? Color.LimeGreen : SystemColors.Control;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // timer1 belongs to components, so closing the window stops the polling.
                    if (components != null)
                    {
                        ((IDisposable)components).Dispose();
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

        private Timer timer1;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The arrow keys stand in a cross around Enter; the other five keys in a row below.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new Timer(this.components);
            string[] names = new string[] { "Volume", "Left", "Right", "Down", "Up", "Enter", "Horizontal", "Vertical", "Jack IN", "Jack OUT" };
            Point[] locations = new Point[]
            {
                new Point(12, 200), new Point(12, 80), new Point(252, 80), new Point(132, 140), new Point(132, 20),
                new Point(132, 80), new Point(132, 200), new Point(252, 200), new Point(12, 260), new Point(252, 260)
            };
            this.keyLabels = new Label[names.Length];
            this.SuspendLayout();
            for (int key = 0; key < names.Length; key++)
            {
                this.keyLabels[key] = new Label();
                this.keyLabels[key].BorderStyle = BorderStyle.FixedSingle;
                this.keyLabels[key].Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
                this.keyLabels[key].Location = locations[key];
                this.keyLabels[key].Name = "key" + (key + 1) + "Lbl";
                this.keyLabels[key].Size = new Size(110, 50);
                this.keyLabels[key].Text = names[key];
                this.keyLabels[key].TextAlign = ContentAlignment.MiddleCenter;
                this.Controls.Add(this.keyLabels[key]);
            }
            this.timer1.Enabled = true;
            this.timer1.Interval = 100;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(374, 322);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "self_test";
            this.Text = "Test AudioNav - press the keys";
            this.ResumeLayout(false);
        }
    }
}
