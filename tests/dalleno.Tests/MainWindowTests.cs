/*
 * Checks the main window against the simulated keypad: what a scan shows, that saved settings
 * survive a rescan, and that factory defaults come back. It also covers how an unplugged keypad is
 * handled and that exiting releases the keypad handle. ShowMain runs each test's setup after
 * factory defaults, so those values are what the keypad reports at the first scan.
 */
using System.Windows.Forms;
using Xunit;

namespace dalleno.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void ScanShowsWhatTheKeypadReports()
        {
            Form1 form = Ui.ShowMain(() =>
            {
                Module1.ledBrightness = 7;
                Module1.layout = 5;
                Module1.serialNumber = 1234;
            });

            Assert.Contains("AudioNav(169)", Ui.Get<RichTextBox>(form, "richTextBox1").Text);
            Assert.Contains("1.07", Ui.Get<RichTextBox>(form, "richTextBox1").Text);
            // The serial number 1234 is shown padded to eight digits.
            Assert.Contains("00001234", Ui.Get<RichTextBox>(form, "richTextBox1").Text);
            Assert.Equal(6, Ui.Get<ComboBox>(form, "keypadTypeCbox").Items.Count);
            // The keypad type index equals the layout number, and the brightness index equals the
            // brightness level.
            Assert.Equal(5, Ui.Get<ComboBox>(form, "keypadTypeCbox").SelectedIndex);
            Assert.Equal(7, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            Assert.True(Ui.Get<Button>(form, "button8").Enabled);
            form.Close();
        }

        [Fact]
        public void SavedSettingsAreWhatTheNextScanShows()
        {
            Form1 form = Ui.ShowMain();

            Ui.Choose(form, "ledBrightnessCbox", 3);
            Ui.Choose(form, "keypadTypeCbox", 1);
            Ui.Click(form, "button8");
            // This choice is never saved, so the rescan by button11 must bring back 3.
            Ui.Choose(form, "ledBrightnessCbox", 8);
            Ui.Click(form, "button11");

            Assert.Equal(3, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            Assert.Equal(1, Ui.Get<ComboBox>(form, "keypadTypeCbox").SelectedIndex);
            form.Close();
        }

        [Fact]
        public void FactoryDefaultBringsBackTheDefaults()
        {
            Form1 form = Ui.ShowMain(() =>
            {
                Module1.ledBrightness = 9;
                Module1.layout = 0;
                Module1.keyCodes[1] = 0x04;
            });

            // keyCodes[1] was set to 0x04 before the window opened, and button9 puts the form's
            // copy back to 0x80.
            Ui.Click(form, "button9");

            Assert.Equal(5, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            Assert.Equal(2, Ui.Get<ComboBox>(form, "keypadTypeCbox").SelectedIndex);
            Assert.Equal(0x80, Form1.keyCodeArray[1]);
            form.Close();
        }

        [Fact]
        public unsafe void UnpluggedKeypadIsNotFound()
        {
            // UnplugKeypad runs after ShowMain has plugged the keypad in, so the first scan finds
            // nothing and saving is disabled.
            Form1 form = Ui.ShowMain(Module1.UnplugKeypad);

            Assert.Contains("No AudioNav keypad found", Ui.Get<RichTextBox>(form, "richTextBox1").Text);
            Assert.False(Ui.Get<Button>(form, "button8").Enabled);
            Assert.True(Module1.hid_handle == null);

            Module1.PlugKeypad();
            Ui.Click(form, "button11");
            Assert.True(Ui.Get<Button>(form, "button8").Enabled);
            Module1.UnplugKeypad();
            // Saving after the keypad is gone, following a scan that found it, shows at least one
            // message box.
            Assert.NotEmpty(Ui.Answering(DialogResult.OK, () => Ui.Click(form, "button8")));
            form.Close();
        }

        [Fact]
        public unsafe void ExitReleasesTheKeypadAndClosesTheWindow()
        {
            Form1 form = Ui.ShowMain();
            Assert.True(form.Visible);
            Assert.True(Module1.hid_handle != null);

            // button10 and, below, the Exit menu item both release the handle. The window may end
            // up either disposed or hidden.
            Ui.Click(form, "button10");

            Assert.True(Module1.hid_handle == null);
            Assert.True(form.IsDisposed || !form.Visible);

            form = Ui.ShowMain();
            Ui.ClickMenu(form, "exitToolStripMenuItem");
            Assert.True(Module1.hid_handle == null);
            Assert.True(form.IsDisposed || !form.Visible);
        }
    }
}
