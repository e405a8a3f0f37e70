/*
 * Declares the Windows CNG ncrypt.dll calls needed to open a key storage provider, import a key
 * blob into it and encrypt with the resulting key. The provider handle from
 * NCryptOpenStorageProvider must exist before NCryptImportKey, whose key handle NCryptEncrypt then
 * uses. Both handle wrappers free their objects through NCryptFreeObject. ThrowIfFailed turns the
 * uint status these calls return into an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
    /// <summary>
    /// Helper-function to encrypt data using an asymmetric key
    /// </summary>
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(
        SafeKeyHandle hKey,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbInput,
        int cbInput,
        IntPtr pPaddingInfo,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbOutput,
        int cbOutput,
        out int cbResult,
        int dwFlags
    );

    /// <summary>
    /// Helper-function to free an unmanaged pointer
    /// </summary>
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(
        IntPtr hKey);

    /// <summary>
    /// Helper-function to import an asymmetric key to CNG
    /// </summary>
    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(
        SafeProviderHandle hProv,
        IntPtr hImportKey,
        string pszBlobType,
        IntPtr pParameterList,
        out SafeKeyHandle phKey,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbData,
        int cbData,
        uint dwFlags
    );

    /// <summary>
    /// Helper-function to open a crypto API provider
    /// </summary>
    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(
        out SafeProviderHandle phProvider,
        string pszProviderName,
        uint dwFlags);

    /// <summary>
    /// Zero means success. Any other status is thrown with its decimal text as the message.
    /// </summary>
    public static void ThrowIfFailed(uint securityErrorCode)
    {
        if (securityErrorCode != 0)
            throw new InvalidOperationException(securityErrorCode.ToString());
    }

    [SecurityCritical]
    public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true makes the wrapper own the handle, so the runtime calls ReleaseHandle when
        /// it is disposed or finalized.
        /// </summary>
        public SafeKeyHandle() : base(true)
        {
        }

        /// <summary>
        /// This override treats only zero as invalid. The base class would also reject -1, but here
        /// -1 still counts as a live handle.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return handle == IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returning false when the status is not zero tells the runtime that the release failed.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }

    [SecurityCritical]
    public sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle() : base(true)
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
            return NCryptFreeObject(handle) == 0;
        }
    }
    /// <summary>
    /// A plain struct with six fields in declaration order, which by default gives sequential
    /// layout.
    /// </summary>
    public struct KeyBufferDescriptor
    {
        public uint Version;
        public int Flags;
        public int KeyLength;
        public int DataOffset;
        public int DataSize;
        public int Reserved;
    }
}
