/*
 * Copies a managed string into a newly allocated unmanaged UTF-16 buffer and hands its address to
 * the caller through a char pointer slot. The buffer is freed on either Dispose path.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr
{
    namespace interop
    {
        internal class NativeStringHandle : context_node_base, IDisposable
        {
            private IntPtr _ip;

            public unsafe NativeStringHandle(char** _to_object, string _from_object)
            {
                // A null string yields a zero pointer, which FreeString then skips.
                _ip = Marshal.StringToHGlobalUni(_from_object);
                *_to_object = (char*)_ip.ToPointer();
                // Keeps this object reachable until the pointer has been written out.
                GC.KeepAlive(this);
            }

            private void FreeString()
            {
                if (_ip != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(_ip);
                }
                GC.KeepAlive(this);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    FreeString();
                }
                else
                {
                    FreeString();
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
                GC.KeepAlive(this);
            }
        }
    }
}
