using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalleno.Tests
{
    /// <summary>
    /// Drives the program's windows as a user does: clicks, choices, and answers to the modal
    /// windows that it opens.
    /// </summary>
    internal static class Ui
    {
        private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Opens the main window on a keypad at its factory defaults, with the settings given.
        /// </summary>
        public static Form1 ShowMain(Action keypadSetup = null)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Module1.PlugKeypad();
            Module1.keypadInBootloader = false;
            Module1.bleInstalled = true;
            Module1.FactoryDefault();
            keypadSetup?.Invoke();
            Form1 form = new Form1();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Members).GetValue(owner);
        }

        public static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a button whose handler is wired to MouseClick.
        /// </summary>
        public static void MouseClick(object owner, string button)
        {
            MethodInfo onMouseClick = typeof(Control).GetMethod("OnMouseClick", Members);
            onMouseClick.Invoke(Get<Button>(owner, button), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Application.DoEvents();
        }

        public static void Choose(object owner, string comboBox, int index)
        {
            ComboBox box = Get<ComboBox>(owner, comboBox);
            box.SelectedIndex = index;
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", Members).Invoke(box, new object[] { EventArgs.Empty });
        }

        public static void ClickMenu(object owner, string item)
        {
            Get<ToolStripMenuItem>(owner, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Runs action while every modal window it opens is answered: a file dialog through its
        /// Open button, on the name already set, any other window with result. Returns the texts
        /// of the message boxes answered.
        /// </summary>
        public static List<string> Answering(DialogResult result, Action action)
        {
            List<string> messages = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form modal in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    Button open = Descendants(modal).OfType<Button>().FirstOrDefault(b => b.Text == "Open");
                    FieldInfo text = modal.GetType().GetField("msgbox_text", Members);
                    messages.Add(text != null ? (string)text.GetValue(modal) : modal.Text);
                    if (open != null)
                    {
                        open.PerformClick();
                    }
                    else
                    {
                        modal.DialogResult = result;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        public static T OpenForm<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        /// <summary>
        /// Pumps messages until condition holds, for ten seconds at most.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }
    }
}
