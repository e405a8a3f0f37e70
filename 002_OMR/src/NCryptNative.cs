/*
 * Declares Windows CNG key storage calls from ncrypt.dll for opening a storage provider, importing
 * a key blob and encrypting with it, with safe handles that free the provider and key through
 * NCryptFreeObject. Each call returns a status code that ThrowOnError turns into an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
    [DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject")]
    public static extern uint NCryptFreeObject(nint handle);

    [DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt")]
    public static extern uint NCryptEncrypt(SafeKeyHandle key,
        [MarshalAs(UnmanagedType.LPArray)] byte[] input, int inputSize, nint paddingInfo,
        [MarshalAs(UnmanagedType.LPArray)] byte[] output, int outputSize, out int resultSize, int flags);

    [DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(SafeProviderHandle provider, nint importKey, string blobType,
        nint parameterList, out SafeKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int dataSize,
        uint flags);

    [DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out SafeProviderHandle provider, string providerName,
        uint flags);

    /// <summary>
    /// Zero means success; any other status is thrown as an InvalidOperationException whose message
    /// is the status number in decimal.
    /// </summary>
    public static void ThrowOnError(uint status)
    {
        if (status != 0u)
        {
            throw new InvalidOperationException(status.ToString());
        }
    }

    [SecurityCritical]
    public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle() : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here, unlike the base class, which also rejects -1.
        /// </summary>
        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        /// <summary>
        /// Reports success to the runtime only when NCryptFreeObject returns zero.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0u;
        }
    }

    [SecurityCritical]
    public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle() : base(true)
        {
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0u;
        }
    }

    /// <summary>
    /// Fields are marshaled in declaration order, the default sequential layout for C# structs.
    /// </summary>
    public struct NativeBufferHeader
    {
        public uint Version;
        public int Size;
        public int Flags;
        public int Offset;
        public int Length;
        public int Reserved;
    }
}
