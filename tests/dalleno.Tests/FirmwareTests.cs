/*
 * Checks the two firmware update paths. The keypad update takes a TI-TXT file whose bytes must end
 * up in Module1.flashImage at their addresses. After that the keypad leaves the device list, and a
 * rescan finds it running normally again. A malformed file stops in the bootloader with nothing
 * written. The BLE update copies a file's raw bytes to Module1.bleImage, and its button appears
 * only when the keypad reports a BLE module.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dalleno.Tests
{
    public class FirmwareTests
    {
        /// <summary>
        /// Starts the firmware update from the main window, answering the serial number dialog,
        /// and runs the upgrade with a file of the given lines.
        /// </summary>
        private static firmware_upgrade Upgrade(Form1 form, params string[] lines)
        {
            // btnLoadFirmware reacts to MouseClick rather than Click, so Ui.MouseClick is used.
            // The device label is not set at once, so the helper waits until exactly one device is
            // listed.
            Ui.Answering(DialogResult.OK, () => Ui.MouseClick(form, "btnLoadFirmware"));
            firmware_upgrade upgrade = Ui.OpenForm<firmware_upgrade>();
            Ui.WaitFor(() => Ui.Get<Label>(upgrade, "labelNumOfDevices").Text == "Found 1 device");
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllLines(file, lines);
            Ui.Get<OpenFileDialog>(upgrade, "openFileDialogBrowse").FileName = file;
            // Browse opens the file dialog, which Answering accepts through its Open button using
            // the name set just above.
            Ui.Answering(DialogResult.OK, () => Ui.Click(upgrade, "btnBrowse"));
            Assert.Equal(file, Ui.Get<TextBox>(upgrade, "filenameTextBox").Text);
            Ui.MouseClick(upgrade, "btnUpgrade");
            // The status reads "Firmware upgrade" both on success and on failure, so the wait ends
            // either way and each caller checks which one happened.
            Ui.WaitFor(() => Ui.Get<TextBox>(upgrade, "statusBox").Text.Contains("Firmware upgrade"));
            return upgrade;
        }

        [Fact]
        public void TiTxtFileIsProgrammedAndTheKeypadRunsAgain()
        {
            Form1 form = Ui.ShowMain();

            // "@F000" sets the address for the bytes that follow, so 31 40 00 2C go to 0xF000
            // through 0xF003. "@FFFE" puts 00 at 0xFFFE and F0 at 0xFFFF, and "q" ends the file.
            firmware_upgrade upgrade = Upgrade(form, "@F000", "31 40 00 2C", "@FFFE", "00 F0", "q");

            Assert.Contains("Firmware upgrade done", Ui.Get<TextBox>(upgrade, "statusBox").Text);
            Assert.Equal(100, Ui.Get<ProgressBar>(upgrade, "progressBar").Value);
            Assert.Equal(new byte[] { 0x31, 0x40, 0x00, 0x2C }, Enumerable.Range(0xF000, 4).Select(a => Module1.flashImage[(uint)a]));
            Assert.Equal(0xF0, Module1.flashImage[0xFFFF]);
            // After programming, the keypad drops off the device list before the window is closed.
            Ui.WaitFor(() => Ui.Get<Label>(upgrade, "labelNumOfDevices").Text == "No device connected");
            Ui.Answering(DialogResult.OK, () => Ui.MouseClick(upgrade, "btnClose"));
            Ui.Click(form, "button11");
            // The rescan must find the keypad as a normal AudioNav device again.
            Assert.Contains("AudioNav(169)", Ui.Get<RichTextBox>(form, "richTextBox1").Text);
            form.Close();
        }

        [Fact]
        public void FileNotInTiTxtFormIsRefused()
        {
            Form1 form = Ui.ShowMain();
            // Clearing the image first means the empty check below shows that this run programmed
            // nothing.
            Module1.flashImage.Clear();

            // "0" is a single hex digit rather than a byte pair, which makes the file invalid.
            firmware_upgrade upgrade = Upgrade(form, "@F000", "31 40 0", "q");

            Assert.Contains("Bootloader error", Ui.Get<TextBox>(upgrade, "statusBox").Text);
            Assert.Contains("Firmware upgrade failed", Ui.Get<TextBox>(upgrade, "statusBox").Text);
            Assert.Empty(Module1.flashImage);
            // After the failure the keypad is left in the bootloader.
            Assert.True(Module1.keypadInBootloader);
            upgrade.Close();
            form.Close();
        }

        [Fact]
        public void BleFirmwareReachesTheKeypadsBleModule()
        {
            // As under a debugger: a control touched from a worker thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            // The setup hides the BLE button. Setting bleInstalled afterwards only takes effect
            // once button11 rescans.
            Form1 form = Ui.ShowMain(() => Module1.bleInstalled = false);
            Assert.False(Ui.Get<Button>(form, "btnBleFirmware").Visible);
            Module1.bleInstalled = true;
            Ui.Click(form, "button11");
            Assert.True(Ui.Get<Button>(form, "btnBleFirmware").Visible);

            // Yes answers the question shown when the BLE update starts.
            Ui.Answering(DialogResult.Yes, () => Ui.MouseClick(form, "btnBleFirmware"));
            bleFirmware ble = Ui.OpenForm<bleFirmware>();
            TextBox status = Ui.Get<TextBox>(ble, "statusBox");
            Ui.WaitFor(() => status.Text == "Starting\r\n");
            byte[] image = new byte[100];
            // The fixed seed makes the 100 bytes identical on every run.
            new Random(7).NextBytes(image);
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
            File.WriteAllBytes(file, image);
            Ui.Get<OpenFileDialog>(ble, "openFileDialogBrowse").FileName = file;
            Ui.Answering(DialogResult.OK, () => Ui.Click(ble, "btnBrowse"));

            // Choosing the file starts the send, and the bytes must arrive exactly as written, as
            // a raw image rather than TI-TXT.
            Ui.WaitFor(() => status.Text.Contains("BLE firmware sent"));
            Assert.Equal(image, Module1.bleImage);
            Assert.Equal(100, Ui.Get<ProgressBar>(ble, "progressBar").Value);
            ble.Close();
            form.Close();
        }
    }
}
