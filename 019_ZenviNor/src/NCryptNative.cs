/*
 * Wraps the Windows CNG key storage functions in ncrypt.dll for interop. A provider handle from
 * NCryptOpenStorageProvider goes to NCryptImportKey, and the key handle that call returns goes to
 * NCryptEncrypt. Each call returns a status code, which CheckStatus turns into an exception when
 * it is nonzero. Both handle classes free their handle through NCryptFreeObject when released.
 */
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using System;
using System.Security;

/// <summary>
/// Native methods
/// </summary>
internal static class NCryptNative
{
    /// <summary>
    /// Zero means success; any other status is thrown with the code's decimal digits as the
    /// message.
    /// </summary>
    public static void CheckStatus(uint result)
    {
        if (result != 0x0)
        {
            throw new InvalidOperationException(result.ToString());
        }
    }

    #region SafeHandles for PInvoke

    [SecurityCritical]
    public sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true makes the handle owned, so ReleaseHandle runs when it is disposed or
        /// finalized.
        /// </summary>
        public SafeKeyHandle() : base(true)
        {
        }

        /// <summary>
        /// Only a zero handle counts as invalid here, replacing the base check that also rejects
        /// minus one.
        /// </summary>
        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        /// <summary>
        /// Reports success to the runtime only when NCryptFreeObject returns status zero.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }
    #endregion

    public struct KeyBlobHeader
    {
        public uint Flags;

        public int Length;

        public int Offset;

        public int Index;

        public int Count;

        public int Reserved;
    }

    /// <summary>
    /// pcbResult receives the byte count that CNG reports for the call.
    /// </summary>
    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(
        SafeNCryptKeyHandle hKey,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbInput,
        int cbInput,
        IntPtr pPaddingInfo,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbOutput,
        int cbOutput,
        out int pcbResult,
        int dwFlags
    );

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(
        out SafeKeyHandle phProvider,
        string pszProviderName,
        uint dwFlags
    );

    [SecurityCritical]
    public sealed class SafeNCryptKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeNCryptKeyHandle() : base(true)
        {
        }

        public override bool IsInvalid
        {
            get { return handle == IntPtr.Zero; }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }

    /// <summary>
    /// hProvider must come from NCryptOpenStorageProvider; on success phKey holds the key handle
    /// that NCryptEncrypt takes.
    /// </summary>
    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(
        SafeKeyHandle hProvider,
        IntPtr hImportKey,
        string pszBlobType,
        IntPtr pParameterList,
        out SafeNCryptKeyHandle phKey,
        [MarshalAs(UnmanagedType.LPArray)]
        byte[] pbData,
        int cbData,
        uint dwFlags
    );

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr hObject);
}
