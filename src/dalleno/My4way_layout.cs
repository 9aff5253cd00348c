/*
 * Edits the codes of ten keys. On Load it gathers the ten static code arrays and the ten modifier
 * fields into codes and modifiers. Each key button stores the six code boxes into the selected key
 * before moving to another. Modifier buttons cycle a key's modifier index, and the eight check
 * boxes toggle bits of the selected key's modifier. OK stores the boxes once more, writes every
 * key into Form1.keyCodeArray (and on the multi-code table into Form1.multipleKeyCodeArray), then
 * closes. Stored codes go straight into the static arrays, while modifier changes stay in
 * modifiers until OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace dalleno
{
    /// <summary>
    /// Edits the codes of the ten keys. Form1.button1_Click fills it: on the single-code table
    /// (keypadTypeSelected 2) currentMnCode holds a modifier index as ModifierCodeToModifierBits
    /// gives it, on the multi-code table (5) the eight modifier bits.
    /// </summary>
    public class My4way_layout : Form
    {
        /// <summary>
        /// Six codes a key: index 0 is the key code, and 1 to 5 are the extra codes that
        /// okBtn_Click stores only on the multi-code table.
        /// </summary>
        public static int[] currentK1Code = new int[6];
        public static int[] currentK2Code = new int[6];
        public static int[] currentK3Code = new int[6];
        public static int[] currentK4Code = new int[6];
        public static int[] currentK5Code = new int[6];
        public static int[] currentK6Code = new int[6];
        public static int[] currentK7Code = new int[6];
        public static int[] currentK8Code = new int[6];
        public static int[] currentK9Code = new int[6];
        public static int[] currentK10Code = new int[6];

        /// <summary>
        /// Copied into modifiers on Load; OK writes to Form1's arrays, not back to these fields.
        /// </summary>
        public int currentM1Code;
        public int currentM2Code;
        public int currentM3Code;
        public int currentM4Code;
        public int currentM5Code;
        public int currentM6Code;
        public int currentM7Code;
        public int currentM8Code;
        public int currentM9Code;
        public int currentM10Code;
        /// <summary>
        /// Every check compares with 5, so any other value is handled as the single-code table.
        /// </summary>
        public int keypadTypeSelected;

        /// <summary>
        /// The modifier indexes that a modifier button steps through: NONE, L CTL, L SFT, L ALT,
        /// R CTL and R ALT.
        /// </summary>
        private static readonly int[] modifierCycle = new int[] { 0, 1, 2, 3, 5, 7 };

        /// <summary>
        /// A control's index in its array is the key, code slot or modifier bit it stands for, and
        /// the handlers recover it with Array.IndexOf on sender.
        /// </summary>
        private Button[] keyButtons;
        private Button[] modifierButtons;
        private TextBox[] codeBoxes;
        private ComboBox[] selectCodeBoxes;
        private CheckBox[] modifierBoxes;
        /// <summary>
        /// Holds references to the static currentKxCode arrays rather than copies, so StoreCodes
        /// writes into them directly.
        /// </summary>
        private int[][] codes;
        /// <summary>
        /// One entry a key: a modifier index on the single-code table, an eight-bit mask on the
        /// multi-code table.
        /// </summary>
        private int[] modifiers;
        private int selectedKey;

        public My4way_layout()
        {
            this.InitializeComponent();
        }

        private void My4way_layout_Load(object sender, EventArgs e)
        {
            // Built on Load rather than in the constructor, so the values the caller sets between
            // construction and Show are the ones edited.
            this.codes = new int[][] { currentK1Code, currentK2Code, currentK3Code, currentK4Code, currentK5Code, currentK6Code, currentK7Code, currentK8Code, currentK9Code, currentK10Code };
            this.modifiers = new int[] { this.currentM1Code, this.currentM2Code, this.currentM3Code, this.currentM4Code, this.currentM5Code, this.currentM6Code, this.currentM7Code, this.currentM8Code, this.currentM9Code, this.currentM10Code };
            for (int key = 0; key < this.modifierButtons.Length; key++)
            {
                // Owner must be a Form1, or this cast fails; the same holds in modifierBtn_Click.
                this.modifierButtons[key].Text = ((Form1)this.Owner).update_modifier(ModifierIndexToCode(this.modifiers[key]));
            }
            this.SelectKey(0);
        }

        /// <summary>
        /// The inverse of Form1.ModifierCodeToModifierBits: index 1 to 8 gives 224 to 231, 0 gives 0.
        /// </summary>
        private static int ModifierIndexToCode(int index)
        {
            // Index 3, L ALT in modifierCycle, gives 226.
            return index == 0 ? 0 : 223 + index;
        }

        /// <summary>
        /// Only shows the key's values; it stores nothing, so callers run StoreCodes first, as
        /// keyBtn_Click does.
        /// </summary>
        private void SelectKey(int key)
        {
            // Set before the check boxes change below, because their CheckedChanged handler writes
            // into modifiers[selectedKey]. Set afterwards, the new key's bits would land on the
            // previous key.
            this.selectedKey = key;
            for (int i = 0; i < this.keyButtons.Length; i++)
            {
                this.keyButtons[i].BackColor = i == key ? Color.LightBlue : SystemColors.Control;
            }
            for (int i = 0; i < this.codeBoxes.Length; i++)
            {
                // Code 30 shows as "1E".
                this.codeBoxes[i].Text = this.codes[key][i].ToString("X2");
            }
            // On the single-code table the check boxes are left as they are.
            if (this.keypadTypeSelected == 5)
            {
                for (int bit = 0; bit < this.modifierBoxes.Length; bit++)
                {
                    this.modifierBoxes[bit].Checked = (this.modifiers[key] & (1 << bit)) != 0;
                }
            }
        }

        /// <summary>
        /// Keeps the code boxes as the selected key's codes. A box that is not two hex digits is
        /// refused with a message, and nothing is kept.
        /// </summary>
        private bool StoreCodes()
        {
            // All six boxes are parsed into this scratch array first, so one bad box leaves every
            // stored code of the key unchanged.
            int[] entered = new int[this.codeBoxes.Length];
            for (int i = 0; i < this.codeBoxes.Length; i++)
            {
                byte code;
                // The length test rejects one digit such as "E". AllowHexSpecifier takes no "0x"
                // prefix, so "1E" parses to 30 and "0x" fails.
                if (this.codeBoxes[i].Text.Length != 2 || !byte.TryParse(this.codeBoxes[i].Text, NumberStyles.AllowHexSpecifier, null, out code))
                {
                    MessageBox.Show("Code " + (i + 1) + " must be two hex digits, such as 1E.." + Environment.NewLine, "Nimbus AudioNav", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                entered[i] = code;
            }
            entered.CopyTo(this.codes[this.selectedKey], 0);
            return true;
        }

        private void keyBtn_Click(object sender, EventArgs e)
        {
            if (this.StoreCodes())
            {
                // When storing fails, the selection stays on the current key so the bad box can be
                // corrected.
                this.SelectKey(Array.IndexOf(this.keyButtons, sender));
            }
        }

        private void modifierBtn_Click(object sender, EventArgs e)
        {
            int key = Array.IndexOf(this.modifierButtons, sender);
            // Steps to the next entry of modifierCycle, wrapping at the end. For example, 3 (L
            // ALT) is at position 3, so it moves to position 4, which is 5 (R CTL), and 7 moves to
            // NONE. A value not in the cycle, such as 4 (L GUI) or a bit mask, gives IndexOf -1
            // and so also moves to NONE.
            int next = (Array.IndexOf(modifierCycle, this.modifiers[key]) + 1) % modifierCycle.Length;
            this.modifiers[key] = modifierCycle[next];
            this.modifierButtons[key].Text = ((Form1)this.Owner).update_modifier(ModifierIndexToCode(this.modifiers[key]));
        }

        private void modifierBox_CheckedChanged(object sender, EventArgs e)
        {
            // The third box, L ALT, is index 2, so its bit is 4.
            int bit = 1 << Array.IndexOf(this.modifierBoxes, sender);
            this.modifiers[this.selectedKey] = ((CheckBox)sender).Checked ? this.modifiers[this.selectedKey] | bit : this.modifiers[this.selectedKey] & ~bit;
        }

        private void selectCodeCbox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cBox = (ComboBox)sender;
            // Item i of each list is i in hex, so SelectedIndex is the code: picking "0x2C" (index
            // 44) writes "2C". It is stored only when StoreCodes next runs.
            this.codeBoxes[Array.IndexOf(this.selectCodeBoxes, cBox)].Text = cBox.SelectedIndex.ToString("X2");
        }

        /// <summary>
        /// Puts the codes back where button1_Click and copyMultipleKeyCode took them from.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            // A box that is not two hex digits keeps the window open and writes nothing to Form1.
            if (!this.StoreCodes())
            {
                return;
            }
            for (int key = 0; key < this.codes.Length; key++)
            {
                // Each key takes two bytes: its modifier at key * 2, then its code. For key 3
                // (index 2) these are bytes 4 and 5. On the single-code table the index is turned
                // back into a code; on the multi-code table the mask is written as it stands.
                Form1.keyCodeArray[key * 2] = (byte)(this.keypadTypeSelected == 5 ? this.modifiers[key] : ModifierIndexToCode(this.modifiers[key]));
                Form1.keyCodeArray[key * 2 + 1] = (byte)this.codes[key][0];
                if (this.keypadTypeSelected == 5)
                {
                    for (int i = 1; i < this.codeBoxes.Length; i++)
                    {
                        // Five extras a key fill the 50 bytes of MULTI_CODES_LENGTH; key 3 (index
                        // 2) fills bytes 10 to 14.
                        Form1.multipleKeyCodeArray[key * 5 + i - 1] = (byte)this.codes[key][i];
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Field initialisers run before the constructor body, so these controls exist when
        /// InitializeComponent gathers them into the arrays.
        /// </summary>
        public PictureBox pictureBox1 = new PictureBox();
        public Button key1Btn = new Button();
        public Button key2Btn = new Button();
        public Button key3Btn = new Button();
        public Button key4Btn = new Button();
        public Button key5Btn = new Button();
        public Button key6Btn = new Button();
        public Button key7Btn = new Button();
        public Button key8Btn = new Button();
        public Button key9Btn = new Button();
        public Button key10Btn = new Button();
        public Button modifierBtn1 = new Button();
        public Button modifierBtn2 = new Button();
        public Button modifierBtn3 = new Button();
        public Button modifierBtn4 = new Button();
        public Button modifierBtn5 = new Button();
        public Button modifierBtn6 = new Button();
        public Button modifierBtn7 = new Button();
        public Button modifierBtn8 = new Button();
        public Button modifierBtn9 = new Button();
        public Button modifierBtn10 = new Button();
        public TextBox textBox1 = new TextBox();
        public TextBox textBox2 = new TextBox();
        public TextBox textBox3 = new TextBox();
        public TextBox textBox4 = new TextBox();
        public TextBox textBox5 = new TextBox();
        public TextBox textBox6 = new TextBox();
        public ComboBox selectCode1Cbox = new ComboBox();
        public ComboBox selectCode2Cbox = new ComboBox();
        public ComboBox selectCode3Cbox = new ComboBox();
        public ComboBox selectCode4Cbox = new ComboBox();
        public ComboBox selectCode5Cbox = new ComboBox();
        public ComboBox selectCode6Cbox = new ComboBox();
        public CheckBox checkBox1 = new CheckBox();
        public CheckBox checkBox2 = new CheckBox();
        public CheckBox checkBox3 = new CheckBox();
        public CheckBox checkBox4 = new CheckBox();
        public CheckBox checkBox5 = new CheckBox();
        public CheckBox checkBox6 = new CheckBox();
        public CheckBox checkBox7 = new CheckBox();
        public CheckBox checkBox8 = new CheckBox();
        private Label label1 = new Label();
        private Button okBtn = new Button();

        /// <summary>
        /// Key buttons and their modifier buttons stand in a column beside the picture; the six
        /// code boxes, each with its list of codes, and the eight modifier bits stand below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.keyButtons = new Button[] { key1Btn, key2Btn, key3Btn, key4Btn, key5Btn, key6Btn, key7Btn, key8Btn, key9Btn, key10Btn };
            this.modifierButtons = new Button[] { modifierBtn1, modifierBtn2, modifierBtn3, modifierBtn4, modifierBtn5, modifierBtn6, modifierBtn7, modifierBtn8, modifierBtn9, modifierBtn10 };
            this.codeBoxes = new TextBox[] { textBox1, textBox2, textBox3, textBox4, textBox5, textBox6 };
            this.selectCodeBoxes = new ComboBox[] { selectCode1Cbox, selectCode2Cbox, selectCode3Cbox, selectCode4Cbox, selectCode5Cbox, selectCode6Cbox };
            this.modifierBoxes = new CheckBox[] { checkBox1, checkBox2, checkBox3, checkBox4, checkBox5, checkBox6, checkBox7, checkBox8 };
            string[] modifierNames = new string[] { "L CTL", "L SFT", "L ALT", "L GUI", "R CTL", "R SFT", "R ALT", "R GUI" };
            this.SuspendLayout();
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(320, 240);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.Controls.Add(this.pictureBox1);
            for (int key = 0; key < this.keyButtons.Length; key++)
            {
                this.keyButtons[key].Location = new Point(345, 12 + key * 30);
                this.keyButtons[key].Name = "key" + (key + 1) + "Btn";
                this.keyButtons[key].Size = new Size(150, 26);
                this.keyButtons[key].Click += new EventHandler(this.keyBtn_Click);
                this.modifierButtons[key].Location = new Point(500, 12 + key * 30);
                this.modifierButtons[key].Name = "modifierBtn" + (key + 1);
                this.modifierButtons[key].Size = new Size(70, 26);
                this.modifierButtons[key].Click += new EventHandler(this.modifierBtn_Click);
                this.Controls.Add(this.keyButtons[key]);
                this.Controls.Add(this.modifierButtons[key]);
            }
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 262);
            this.label1.Name = "label1";
            this.label1.Text = "Key code and extra codes (hex)";
            this.Controls.Add(this.label1);
            for (int i = 0; i < this.codeBoxes.Length; i++)
            {
                this.codeBoxes[i].CharacterCasing = CharacterCasing.Upper;
                this.codeBoxes[i].Location = new Point(12, 285 + i * 27);
                this.codeBoxes[i].MaxLength = 2;
                this.codeBoxes[i].Name = "textBox" + (i + 1);
                this.codeBoxes[i].Size = new Size(40, 20);
                this.selectCodeBoxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
                for (int code = 0; code <= 0xFF; code++)
                {
                    this.selectCodeBoxes[i].Items.Add("0x" + code.ToString("X2"));
                }
                this.selectCodeBoxes[i].Location = new Point(60, 285 + i * 27);
                this.selectCodeBoxes[i].Name = "selectCode" + (i + 1) + "Cbox";
                this.selectCodeBoxes[i].Size = new Size(80, 21);
                this.selectCodeBoxes[i].SelectionChangeCommitted += new EventHandler(this.selectCodeCbox_SelectionChangeCommitted);
                this.Controls.Add(this.codeBoxes[i]);
                this.Controls.Add(this.selectCodeBoxes[i]);
            }
            for (int bit = 0; bit < this.modifierBoxes.Length; bit++)
            {
                this.modifierBoxes[bit].AutoSize = true;
                this.modifierBoxes[bit].Location = new Point(170 + bit / 4 * 80, 285 + bit % 4 * 27);
                this.modifierBoxes[bit].Name = "checkBox" + (bit + 1);
                this.modifierBoxes[bit].Text = modifierNames[bit];
                this.modifierBoxes[bit].CheckedChanged += new EventHandler(this.modifierBox_CheckedChanged);
                this.Controls.Add(this.modifierBoxes[bit]);
            }
            this.okBtn.Location = new Point(470, 400);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(100, 40);
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            this.Controls.Add(this.okBtn);
            this.AutoScaleDimensions = new SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(584, 455);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "My4way_layout";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Customise Code Table";
            this.Load += new EventHandler(this.My4way_layout_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
