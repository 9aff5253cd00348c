/*
 * Checks two windows opened from the main window. In the self test, key labels turn LimeGreen only
 * while the matching simulated key is held. In the Bluetooth settings, saved values are what the
 * window shows when it is opened again.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace dalleno.Tests
{
    public class TestScreenTests
    {
        [Fact]
        public void HeldKeysAreMarked()
        {
            Form1 form = Ui.ShowMain();
            Ui.Click(form, "button2");
            Control right = form.selfTestFrm.Controls["key3Lbl"];
            Assert.Equal("Right", right.Text);

            // The label changes only once messages are pumped, so the test waits instead of
            // checking at once, and key 2 must stay unmarked.
            Module1.PressKey(3);
            Ui.WaitFor(() => right.BackColor == Color.LimeGreen);
            Assert.NotEqual(Color.LimeGreen, form.selfTestFrm.Controls["key2Lbl"].BackColor);
            Module1.ReleaseKey(3);
            Ui.WaitFor(() => right.BackColor != Color.LimeGreen);

            form.selfTestFrm.Close();
            form.Close();
        }

        [Fact]
        public void SavedTouchLessSettingsAreWhatTheNextOpeningShows()
        {
            Form1 form = Ui.ShowMain();
            Ui.Click(form, "btnModifyBleParam");
            Bluetooth bluetooth = Ui.OpenForm<Bluetooth>();
            Assert.Equal("TouchLess", Ui.Get<TextBox>(bluetooth, "nameTextBox").Text);
            Assert.True(Ui.Get<CheckBox>(bluetooth, "enableCheckBox").Checked);

            Ui.Get<TextBox>(bluetooth, "nameTextBox").Text = "Desk 4";
            Ui.Get<NumericUpDown>(bluetooth, "powerLevelUpDown").Value = -8;
            Ui.Get<CheckBox>(bluetooth, "enableCheckBox").Checked = false;
            Ui.Click(bluetooth, "saveBtn");
            // Closing disposes the window, so the second click on btnModifyBleParam builds a new
            // one that reads the saved settings.
            Ui.Click(bluetooth, "closeBtn");
            Assert.True(bluetooth.IsDisposed);

            Ui.Click(form, "btnModifyBleParam");
            bluetooth = Ui.OpenForm<Bluetooth>();
            Assert.Equal("Desk 4", Ui.Get<TextBox>(bluetooth, "nameTextBox").Text);
            // The manufacturer field was not edited, so it must keep its value through the save.
            Assert.Equal("0102", Ui.Get<TextBox>(bluetooth, "manufacturerTextBox").Text);
            Assert.Equal(-8, Ui.Get<NumericUpDown>(bluetooth, "powerLevelUpDown").Value);
            Assert.False(Ui.Get<CheckBox>(bluetooth, "enableCheckBox").Checked);
            bluetooth.Close();
            form.Close();
        }
    }
}
