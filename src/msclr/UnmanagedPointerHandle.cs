/*
 * Holds a raw native byte pointer and releases it through Module1.FreeNativeMemory. Both Dispose
 * paths end in that same call, whether directly or by way of FreeBuffer.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr
{
    namespace interop
    {
        internal class UnmanagedPointerHandle : context_node_base, IDisposable
        {
            /// <summary>
            /// The buffer that both dispose paths pass to Module1.FreeNativeMemory.
            /// </summary>
            private unsafe sbyte* _ptr;

            private unsafe void FreeBuffer()
            {
                Module1.FreeNativeMemory(_ptr);
                GC.KeepAlive(this);
            }

            [HandleProcessCorruptedStateExceptions]
            protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
                if (disposing)
                {
                    Module1.FreeNativeMemory(_ptr);
                    GC.KeepAlive(this);
                }
                else
                {
                    FreeBuffer();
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
