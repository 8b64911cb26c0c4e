/*
 * Runs two native calls exported by System.Data.dll: it calls DllBidInitialize, then passes an
 * empty string with zero handle, source and info values to DllBidPutStrW.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Tracing
{
    class Program
    {
        static void Main(string[] args)
        {
            NativeMethods.DllBidInitialize();
            NativeMethods.PutStr(IntPtr.Zero, UIntPtr.Zero, UIntPtr.Zero, string.Empty);
        }
    }
}

/// <summary>
/// This attribute skips the runtime's unmanaged-code permission stack walk on each call.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal static class NativeMethods
{
    [DllImport("System.Data.dll", EntryPoint = "DllBidInitialize")]
    internal static extern void DllBidInitialize();

    /// <summary>
    /// CharSet.Unicode marshals str as a UTF-16 string.
    /// </summary>
    [DllImport("System.Data.dll", EntryPoint = "DllBidPutStrW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    internal static extern void PutStr(IntPtr hID, UIntPtr src, UIntPtr info, string str);
}
