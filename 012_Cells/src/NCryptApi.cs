/*
 * Declares calls into the Windows CNG key storage library to open a storage provider, import a key
 * blob, encrypt with a key and free objects. The provider and key handles are SafeHandle
 * subclasses that release themselves through NCryptFreeObject. Status codes returned by these
 * calls can be passed to ThrowIfFailed, and KeyBlobHeader gives a fixed field layout for blob
 * headers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptApi
{
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr handle);
    /// <summary>
    /// resultSize receives the byte count written to output; flags and paddingInfo go to the native
    /// call unchanged.
    /// </summary>
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(SafeKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] input, int inputSize, IntPtr paddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] output, int outputSize, out int resultSize, int flags);
    [DllImport("ncrypt.dll", CharSet=CharSet.Unicode)]
    public static extern uint NCryptImportKey(SafeProviderHandle provider, IntPtr importKey, string blobType, IntPtr parameterList, out SafeKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int dataSize, uint flags);
    [DllImport("ncrypt.dll", CharSet=CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out SafeProviderHandle provider, string providerName, uint flags);
    /// <summary>
    /// Any nonzero status becomes an InvalidOperationException whose message is the code in decimal
    /// digits; for example, 5 gives the message "5".
    /// </summary>
    public static void ThrowIfFailed(uint error)
    {
        if (error != 0)
        {
            uint num = error;
            throw new InvalidOperationException(num.ToString());
        }
    }

    [SecurityCritical]
    public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle() : base(true)
        {
        }

        /// <summary>
        /// Overrides the base check so only zero counts as invalid; a handle value of -1 is treated
        /// as valid here.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return (base.handle == IntPtr.Zero);
            }
        }

        /// <summary>
        /// Reports success only when NCryptFreeObject returns 0.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return (NCryptApi.NCryptFreeObject(base.handle) == 0);
        }
    }

    [SecurityCritical]
    public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle() : base(true)
        {
        }

        /// <summary>
        /// Same rule as the provider handle: only zero is invalid.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return (base.handle == IntPtr.Zero);
            }
        }

        protected override bool ReleaseHandle()
        {
            return (NCryptApi.NCryptFreeObject(base.handle) == 0);
        }
    }

    /// <summary>
    /// Sequential layout keeps the six 4-byte fields in declared order, 24 bytes in all, matching a
    /// native header read field by field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KeyBlobHeader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint Magic;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Version;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Offset;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Size;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int KeySize;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Flags;
    }
}
