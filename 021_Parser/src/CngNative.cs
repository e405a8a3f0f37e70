/*
 * Declares P/Invoke entry points into ncrypt.dll for opening a key storage provider, importing a
 * key blob, encrypting with an imported key and freeing CNG objects, and wraps the provider and
 * key handles in SafeHandle types so they are freed through NCryptFreeObject when released. The
 * provider handle from NCryptOpenStorageProvider is the input to NCryptImportKey, whose key handle
 * is in turn the input to NCryptEncrypt. Each native call returns its status instead of throwing,
 * so callers pass that status to ThrowOnError.
 */
using System;

internal static class CngNative
{
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject")]
    public static extern UInt32 NCryptFreeObject(IntPtr hObject);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt")]
    public static extern UInt32 NCryptEncrypt(SafeNCryptKeyHandle hKey, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] pbInput, int cbInput, IntPtr pPaddingInfo, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] pbOutput, int cbOutput, out int pcbResult, int dwFlags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern UInt32 NCryptImportKey(SafeNCryptProviderHandle hProvider, IntPtr hImportKey, string pszBlobType, IntPtr pParameterList, out SafeNCryptKeyHandle phKey, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] pbData, int cbData, uint dwFlags);
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern UInt32 NCryptOpenStorageProvider(out SafeNCryptProviderHandle phProvider, string pszProviderName, uint dwFlags);

    /// <summary>
    /// Zero is success; any other status becomes an InvalidOperationException whose message is the
    /// status in decimal, so a status of 5 gives the message "5".
    /// </summary>
    public static void ThrowOnError(UInt32 dwRetVal)
    {
        if (dwRetVal != 0)
        {
            var @uint = dwRetVal;
            throw new System.InvalidOperationException(@uint.ToString());
        }
    }

    [System.Security.SecurityCritical]
    public sealed class SafeNCryptProviderHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeNCryptProviderHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here, although the base class also treats -1 as
        /// invalid.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                var num = this.handle == IntPtr.Zero;
                return num;
            }
        }

        /// <summary>
        /// Returns true only when NCryptFreeObject reports status 0.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            var num = CngNative.NCryptFreeObject(this.handle) == 0;
            return num;
        }
    }

    [System.Security.SecurityCritical]
    public sealed class SafeNCryptKeyHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeNCryptKeyHandle()
            : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here, although the base class also treats -1 as
        /// invalid.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                var num = this.handle == IntPtr.Zero;
                return num;
            }
        }

        protected override bool ReleaseHandle()
        {
            var num = CngNative.NCryptFreeObject(this.handle) == 0;
            return num;
        }
    }
    /// <summary>
    /// Six 32-bit fields with no behaviour; as a struct it has sequential layout by default, so it
    /// marshals to 24 bytes.
    /// </summary>
    public struct KeyBlobHeader
    {
        public uint magic;
        public int length;
        public int flags;
        public int capacity;
        public int count;
        public int offset;
    }
}
