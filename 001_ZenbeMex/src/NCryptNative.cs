/*
 * Declares the Windows CNG key storage functions from ncrypt.dll used to open a storage provider,
 * import a key blob and encrypt with it. SafeHandle types free provider and key handles through
 * NCryptFreeObject. Each import returns a status code, and ThrowIfFailed turns a non-zero code
 * into an InvalidOperationException carrying the number.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
    [DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject")]
    public static extern uint NCryptFreeObject(IntPtr hObject);

    /// <summary>
    /// Six consecutive 32-bit fields; C# structs default to sequential layout, so the fields keep
    /// this declaration order in memory.
    /// </summary>
    public struct KeyBlobHeader
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public uint magic;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int version;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int keySize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int publicSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int privateSize;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int modulusSize;
    }

    /// <summary>
    /// pcbResult receives the number of bytes written to pbOutput.
    /// </summary>
    [DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt")]
    public static extern uint NCryptEncrypt(KeyHandle hKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbInput,
        int cbInput, IntPtr pPaddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] pbOutput, int cbOutput,
        out int pcbResult, int dwFlags);

    [DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(StorageProviderHandle hProvider, IntPtr hImportKey, string pszBlobType,
        IntPtr pParameterList, out KeyHandle phKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData,
        int cbData, uint dwFlags);

    [DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out StorageProviderHandle phProvider, string pszProviderName, uint dwFlags);

    public static void ThrowIfFailed(uint code)
    {
        if (code != 0)
            throw new InvalidOperationException(code.ToString());
    }

    [SecurityCritical]
    public sealed class StorageProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public StorageProviderHandle() : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here; -1 is treated as a valid handle despite the
        /// base class.
        /// </summary>
        public override bool IsInvalid => handle == IntPtr.Zero;

        /// <summary>
        /// Reports success only when NCryptFreeObject returns 0.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }

    [SecurityCritical]
    public sealed class KeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public KeyHandle() : base(true)
        {
        }

        public override bool IsInvalid => handle == IntPtr.Zero;

        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }
}
