/*
 * Declares the Windows CNG key storage calls that open a provider, import a key blob through it
 * and encrypt with the resulting key. The provider and key are wrapped in safe handles that are
 * freed through NCryptFreeObject. ThrowIfFailed turns a nonzero status from these calls into an
 * exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

internal static class NCryptNative
{
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr hObject);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(NCryptNative.SafeKeyHandle hKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbInput, int cbInput, IntPtr pPaddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] pbOutput, int cbOutput, out int pcbResult, int dwFlags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(NCryptNative.SafeProviderHandle hProvider, IntPtr hImportKey, string pszBlobType, IntPtr pParameterList, out NCryptNative.SafeKeyHandle phKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData, int cbData, uint dwFlags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out NCryptNative.SafeProviderHandle phProvider, string pszProviderName, uint dwFlags);

    public static void ThrowIfFailed(uint status)
    {
        // Any nonzero status throws InvalidOperationException whose message is the status written
        // as a decimal number.
        if (status != 0U)
        {
            uint num = status;
            throw new InvalidOperationException(num.ToString());
        }
    }

    [SecurityCritical]
    public sealed class SafeProviderHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle() : base(true)
        {
        }

        /// <summary>
        /// This overrides the base check so that only a zero handle counts as invalid; -1 is
        /// treated as a live handle.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return this.handle == IntPtr.Zero;
            }
        }

        protected override bool ReleaseHandle()
        {
            // Release succeeds only when NCryptFreeObject returns zero.
            return NCryptNative.NCryptFreeObject(this.handle) == 0U;
        }
    }

    [SecurityCritical]
    public sealed class SafeKeyHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle() : base(true)
        {
        }

        public override bool IsInvalid
        {
            get
            {
                return this.handle == IntPtr.Zero;
            }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptNative.NCryptFreeObject(this.handle) == 0U;
        }
    }

    /// <summary>
    /// Six 32-bit fields laid out sequentially, 24 bytes in all, which is the default layout for a
    /// struct.
    /// </summary>
    public struct NativeRecord
    {
        public uint Magic;

        public int Version;

        public int KeyLength;

        public int Flags;

        public int Reserved0;

        public int Reserved1;
    }
}
