/*
 * Declares P/Invoke entry points into the Windows CNG key storage library ncrypt.dll and the safe
 * handles that own what they return. A caller opens a storage provider, imports a key through the
 * provider handle, then encrypts with the key handle. Each call returns a status code that
 * ThrowOnError turns into an exception when nonzero. Both handle types free their native object
 * through NCryptFreeObject when disposed or finalized.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out NCryptNative.SafeProviderHandle functionTable, string providerName, uint flags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(NCryptNative.SafeProviderHandle functionTable, IntPtr handle, string parameterName, IntPtr parameterList, out NCryptNative.SafeKeyHandle keyHandle, [MarshalAs(UnmanagedType.LPArray)] byte[] data, int dataLength, uint flags);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(NCryptNative.SafeKeyHandle keyHandle, [MarshalAs(UnmanagedType.LPArray)] byte[] dataToEncrypt, int dataToEncryptLength, IntPtr parameters, [MarshalAs(UnmanagedType.LPArray)] byte[] encryptedData, int encryptedDataLength, out int resultSize, int flags);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr objectHandle);

    [SecurityCritical]
    public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here, so a value of -1, which the base class would
        /// reject, is still released.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return handle == IntPtr.Zero;
            }
        }

        /// <summary>
        /// Release reports success only when NCryptFreeObject returns status 0.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0u;
        }
    }

    [SecurityCritical]
    public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle()
            : base(true)
        {
        }

        public override bool IsInvalid
        {
            get
            {
                return handle == IntPtr.Zero;
            }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0u;
        }
    }

    public struct EncryptionParameters
    {
        public uint dwMagic;

        public int cbAuthTag;

        public int cbMac;

        public int cbNonce;

        public int dwContextSize;

        public int dwFlags;
    }

    public static void ThrowOnError(uint uCrtnError)
    {
        if (uCrtnError != 0u)
        {
            uint num = uCrtnError;
            // The message carries the status in decimal, so a status of 0x10 yields the message
            // 16.
            throw new InvalidOperationException(num.ToString());
        }
    }
}
