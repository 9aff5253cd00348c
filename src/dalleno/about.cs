/*
 * Shows the product title and the version from Application.ProductVersion, read once when the form
 * is built; OK closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace dalleno
{
    public class about : Form
    {
        public about()
        {
            this.InitializeComponent();
        }

        private void okBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private Label label1;
        private Label versionLbl;
        private Button okBtn;

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.versionLbl = new Label();
            this.okBtn = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 13.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Nimbus AudioNav Configuration Utility";
            this.versionLbl.AutoSize = true;
            this.versionLbl.Location = new Point(14, 50);
            this.versionLbl.Name = "versionLbl";
            this.versionLbl.Text = "Version " + Application.ProductVersion;
            this.okBtn.Location = new Point(300, 80);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(85, 30);
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 122);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.versionLbl);
            this.Controls.Add(this.okBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "about";
            this.Text = "About AudioNav Configuration Utility";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
