/*
 * Collects objects in a linked list. On Dispose it disposes, in list order, each one that
 * implements IDisposable and passes over the rest. Dispose(false) does nothing, so only an
 * explicit Dispose releases them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr
{
    namespace interop
    {
        internal class marshal_context : IDisposable
        {
            internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

            public marshal_context()
            {
            }

            private void CleanUp()
            {
                foreach (object _temp_var in _clean_up_list)
                {
                    IDisposable disposable = _temp_var as IDisposable;
                    // Entries that are null or do not implement IDisposable are skipped.
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                GC.KeepAlive(this);
            }

            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    CleanUp();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }

            public class ContextMarker
            {
                public ContextMarker()
                {
                }
            }
        }
    }
}
