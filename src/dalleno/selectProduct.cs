/*
 * A fixed-size, centred modal dialog asks for a serial number in a box capped at 8 characters.
 * get_selected_product shows it and disposes it afterwards. OK and Cancel close it through their
 * DialogResult settings, and either way 2 is returned, since GetResult is fixed at 2.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace dalleno
{
    public class selectProduct : Form
    {
        public selectProduct()
        {
            try
            {
                this.InitializeComponent();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        public int GetResult()
        {
            return 2;
        }

        public static int get_selected_product()
        {
            // ShowDialog does not dispose the form when it closes, so the using block does.
            using (selectProduct sp = new selectProduct())
            {
                // ShowDialog blocks until the dialog closes; closing it from the title bar counts
                // as Cancel.
                if (sp.ShowDialog() == DialogResult.OK)
                {
                    return sp.GetResult();
                }
                else
                {
                    return 2;
                }
            }
        }

        private void selectProduct_Load(object sender, EventArgs e)
        {
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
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

        private Label label1;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox textBox1;
        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.textBox1 = new TextBox();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
            this.label1.Location = new Point(20, 9);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(329, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Enter 8 Digit Serial Number - see label";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
            this.buttonOK.Location = new Point(254, 64);
            this.buttonOK.Margin = new Padding(2, 2, 2, 2);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(85, 34);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
            this.buttonCancel.Location = new Point(254, 115);
            this.buttonCancel.Margin = new Padding(2, 2, 2, 2);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(85, 34);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.textBox1.Location = new Point(24, 64);
            this.textBox1.MaxLength = 8;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(176, 20);
            this.textBox1.TabIndex = 5;
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(355, 160);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(2, 2, 2, 2);
            this.Name = "selectProduct";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Enter Serial Number";
            this.Load += new EventHandler(this.selectProduct_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
