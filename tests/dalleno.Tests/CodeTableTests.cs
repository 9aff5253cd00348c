/*
 * Checks the key code table window that button1 opens. Edits made there are kept by its OK button,
 * sent to the simulated keypad by the main window's button8, and shown again after a rescan with
 * button11. Layout 5 gives the table with several codes per key, the default layout gives one code
 * and one modifier per key, and layout 0 gives no table at all.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dalleno.Tests
{
    public class CodeTableTests
    {
        private static My4way_layout OpenTable(Form1 form)
        {
            // Ui.OpenForm returns the last open window of this type, so it finds the table that
            // button1 has just opened.
            Ui.Click(form, "button1");
            return Ui.OpenForm<My4way_layout>();
        }

        [Fact]
        public void SingleCodeTableChangesReachTheKeypad()
        {
            Form1 form = Ui.ShowMain();
            My4way_layout table = OpenTable(form);
            // At factory defaults the second key shows its direction and its code in hex, so the
            // later "Left 0x0F" proves the edit was read back from the keypad.
            Assert.Equal("Left 0x50", table.key2Btn.Text);

            table.key2Btn.PerformClick();
            Assert.Equal("50", table.textBox1.Text);
            table.textBox1.Text = "0F";
            table.modifierBtn2.PerformClick();
            // Two clicks take the modifier to L SFT, which is stored as the byte 225 checked
            // below.
            table.modifierBtn2.PerformClick();
            Assert.Equal("L SFT", table.modifierBtn2.Text);
            Ui.Click(table, "okBtn");
            Ui.Click(form, "button8");

            // Bytes 2 and 3 of the keypad's code array hold this key's modifier and then its code.
            Assert.Equal(new byte[] { 225, 0x0F }, Module1.keyCodes.Skip(2).Take(2));
            Ui.Click(form, "button11");
            table = OpenTable(form);
            Assert.Equal("Left 0x0F", table.key2Btn.Text);
            Assert.Equal("L SFT", table.modifierBtn2.Text);
            table.Close();
            form.Close();
        }

        [Fact]
        public void MultiCodeTableChangesReachTheKeypad()
        {
            Form1 form = Ui.ShowMain(() => Module1.layout = 5);
            My4way_layout table = OpenTable(form);
            // With layout 5 the modifier buttons are hidden, and a key takes its codes from
            // textBox2 and textBox3 plus the checkboxes.
            Assert.False(table.modifierBtn1.Visible);

            table.key8Btn.PerformClick();
            table.textBox2.Text = "05";
            Ui.Choose(table, "selectCode3Cbox", 0x2A);
            Assert.Equal("2A", table.textBox3.Text);
            table.checkBox6.Checked = true;
            table.checkBox7.Checked = true;
            table.checkBox8.Checked = true;
            Ui.Click(table, "okBtn");
            Ui.Click(form, "button8");

            // After saving, keyCodes[14] is expected to hold 0xE0, and the two codes land at bytes
            // 35 and 36 of multipleKeyCodes.
            Assert.Equal(0xE0, Module1.keyCodes[14]);
            Assert.Equal(new byte[] { 0x05, 0x2A }, Module1.multipleKeyCodes.Skip(35).Take(2));
            table = OpenTable(form);
            table.key8Btn.PerformClick();
            Assert.Equal("2A", table.textBox3.Text);
            Assert.True(table.checkBox6.Checked && table.checkBox8.Checked);
            Assert.False(table.checkBox1.Checked);
            table.Close();
            form.Close();
        }

        [Fact]
        public void CodeThatIsNotTwoHexDigitsIsRefused()
        {
            Form1 form = Ui.ShowMain(() => Module1.layout = 5);
            My4way_layout table = OpenTable(form);
            // The clone keeps the array as it was before OK, so the comparison below can show the
            // refused edit left it untouched.
            byte[] before = (byte[])Form1.keyCodeArray.Clone();

            table.textBox1.Text = "G1";
            // "G1" is not hex, so OK shows exactly one message box and leaves the window open.
            var messages = Ui.Answering(DialogResult.OK, () => Ui.Click(table, "okBtn"));

            Assert.Contains("two hex digits", Assert.Single(messages));
            Assert.Equal(before, Form1.keyCodeArray);
            Assert.False(table.IsDisposed);
            // Clicking a key afterwards must not overwrite the rejected text in textBox1 with the
            // key's stored code.
            Ui.Answering(DialogResult.OK, () => table.key2Btn.PerformClick());
            Assert.Equal("G1", table.textBox1.Text);
            table.Close();
            form.Close();
        }

        [Fact]
        public void FixedLayoutHasNoTableToCustomise()
        {
            Form1 form = Ui.ShowMain(() => Module1.layout = 0);

            var messages = Ui.Answering(DialogResult.OK, () => Ui.Click(form, "button1"));

            Assert.Contains("Please select a customise table", Assert.Single(messages));
            // No table window may open while the layout is fixed.
            Assert.Empty(Application.OpenForms.OfType<My4way_layout>());
            form.Close();
        }
    }
}
