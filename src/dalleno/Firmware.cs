/*
 * A window with no controls of its own; disposing it releases its components container when that
 * is not null, and the finally block makes sure the base form is disposed even if that release
 * throws.
 */
using System.Windows.Forms;

namespace dalleno
{
    public class Firmware : Form
    {
        public Firmware()
        {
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

        private System.ComponentModel.Container components;
    }
}
