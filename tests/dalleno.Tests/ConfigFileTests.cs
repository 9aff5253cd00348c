/*
 * Checks moving settings through an .ini file. Export writes USBAudioNavUtilityCfg.ini into the
 * folder set on the folder dialog. Import through the menu only fills the main window's controls
 * until button8 saves them, while button3 loads a file straight onto the keypad. The dialogs get
 * their paths set in advance, and Ui.Answering presses their Open button or answers the message
 * boxes. A file with a bad value or a missing key is refused and leaves both the window and the
 * keypad unchanged.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace dalleno.Tests
{
    public class ConfigFileTests
    {
        private static string NewFolder()
        {
            // Each call makes a fresh random folder, so exported files from different tests never
            // meet.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Export(Form1 form)
        {
            string folder = NewFolder();
            Ui.Get<FolderBrowserDialog>(form, "folderBrowserDialog1").SelectedPath = folder;
            Ui.Answering(DialogResult.OK, () => Ui.ClickMenu(form, "exportCfgFileToolStripMenuItem"));
            // The test expects the export to use this fixed name inside the chosen folder.
            return Path.Combine(folder, "USBAudioNavUtilityCfg.ini");
        }

        private static void Pick(Form1 form, string file)
        {
            Ui.Get<OpenFileDialog>(form, "openFileDialogBrowse").FileName = file;
        }

        [Fact]
        public void ExportedFileResetsTheKeypad()
        {
            Form1 form = Ui.ShowMain(() =>
            {
                Module1.ledBrightness = 7;
                Module1.layout = 5;
                Module1.multipleKeyCodes[49] = 0x3A;
            });
            string file = Export(form);
            Assert.Contains("LedBrightness=7", File.ReadAllLines(file));

            // button9 restores factory defaults first, so brightness 5 here and 7 after button3
            // show that the value came from the file.
            Ui.Click(form, "button9");
            Assert.Equal(5, Module1.ledBrightness);
            Pick(form, file);
            // button3 writes the file to the keypad itself, so Module1 changes without a separate
            // save.
            Ui.Answering(DialogResult.OK, () => Ui.Click(form, "button3"));

            Assert.Equal(7, Module1.ledBrightness);
            Assert.Equal(5, Module1.layout);
            Assert.Equal(0x3A, Module1.multipleKeyCodes[49]);
            Assert.Equal(7, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            form.Close();
        }

        [Fact]
        public void ImportedFileIsSavedByTheSaveButton()
        {
            Form1 form = Ui.ShowMain();
            string file = Path.Combine(NewFolder(), "import.ini");
            // KeyCodes holds 64 hex digits, or 32 bytes, ending with 0x2C at index 31.
            // MultipleKeyCodes holds 100 '1' digits, or 50 bytes of 0x11.
            File.WriteAllLines(file, new[]
            {
                "LedBrightness=1",
                "KeypadType=4",
                "KeyCodes=" + new string('0', 62) + "2C",
                "MultipleKeyCodes=" + new string('1', 100)
            });
            Pick(form, file);

            Ui.Answering(DialogResult.OK, () => Ui.ClickMenu(form, "importCfgFileToolStripMenuItem"));
            Assert.Equal(1, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            Assert.Equal(4, Ui.Get<ComboBox>(form, "keypadTypeCbox").SelectedIndex);
            // The menu import only updates the controls, so the keypad keeps the default
            // brightness 5 until button8 saves.
            Assert.Equal(5, Module1.ledBrightness);
            Ui.Click(form, "button8");

            Assert.Equal(1, Module1.ledBrightness);
            Assert.Equal(4, Module1.layout);
            Assert.Equal(0x2C, Module1.keyCodes[31]);
            Assert.Equal(0x11, Module1.multipleKeyCodes[0]);
            form.Close();
        }

        [Theory]
        [InlineData("LedBrightness=12")]
        [InlineData("KeyCodes=00")]
        [InlineData("MultipleKeyCodes=ZZ00000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000")]
        public void FileWithABadOrMissingSettingIsRefused(string badLine)
        {
            Form1 form = Ui.ShowMain();
            string file = Export(form);
            // Split gives the key name, for example "LedBrightness" from "LedBrightness=12". Only
            // the exported line with that key is swapped for the bad one, so every other line
            // stays valid.
            string name = badLine.Split('=')[0];
            File.WriteAllLines(file, System.Array.ConvertAll(File.ReadAllLines(file), line => line.StartsWith(name + "=") ? badLine : line));
            // This snapshot of the form's code array must survive the refused import unchanged.
            byte[] keyCodes = (byte[])Form1.keyCodeArray.Clone();
            Pick(form, file);

            var messages = Ui.Answering(DialogResult.OK, () => Ui.ClickMenu(form, "importCfgFileToolStripMenuItem"));

            Assert.Contains(messages, message => message.Contains("Configuration file is not valid"));
            // Indexes 5 and 2 are the factory values, so a refused file leaves the combo boxes
            // where they were.
            Assert.Equal(5, Ui.Get<ComboBox>(form, "ledBrightnessCbox").SelectedIndex);
            Assert.Equal(2, Ui.Get<ComboBox>(form, "keypadTypeCbox").SelectedIndex);
            Assert.Equal(keyCodes, Form1.keyCodeArray);

            // A file with only LedBrightness lacks the other keys, so button3 refuses it as well
            // and the keypad keeps brightness 5.
            File.WriteAllLines(file, new[] { "LedBrightness=3" });
            messages = Ui.Answering(DialogResult.OK, () => Ui.Click(form, "button3"));
            Assert.Contains(messages, message => message.Contains("Configuration file is not valid"));
            Assert.Equal(5, Module1.ledBrightness);
            form.Close();
        }
    }
}
