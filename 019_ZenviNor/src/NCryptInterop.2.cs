/*
 * Declares P/Invoke bindings to the Windows CNG key storage functions in ncrypt.dll, plus safe
 * handle wrappers that free provider and key objects through NCryptFreeObject. A caller opens a
 * provider handle, passes it to NCryptImportKey to get a key handle, then passes that key to
 * NCryptEncrypt. Each call returns a status code, which CheckResult turns into an exception when
 * it is nonzero.
 */
using System;
using System.Runtime.InteropServices;

internal static class NCryptInterop
{
    public struct CryptBufferDescriptor
    {
        public uint Version;
        public Int32 Count;
        public Int32 Size;
        public Int32 Offset;
        public Int32 Length;
        public Int32 Capacity;
    }

    [System.Security.SecurityCritical]
    public sealed class SafeNCryptKeyHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true makes the wrapper own the native object, so disposal or finalization calls
        /// ReleaseHandle.
        /// </summary>
        public SafeNCryptKeyHandle()
            : base(true)
        { }

        /// <summary>
        /// Only zero counts as invalid here, so ReleaseHandle also runs for a value of minus one.
        /// </summary>
        public override bool IsInvalid
        {
            get { return (handle == IntPtr.Zero); }
        }

        /// <summary>
        /// Reports success only when NCryptFreeObject returns status zero.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }
    [System.Security.SecurityCritical]
    public sealed class SafeNCryptProviderHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeNCryptProviderHandle()
            : base(true)
        { }

        public override bool IsInvalid
        {
            get { return (handle == IntPtr.Zero); }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptFreeObject(handle) == 0;
        }
    }

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(IntPtr hObject);

    [DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(NCryptInterop.SafeNCryptKeyHandle hKey,
        [MarshalAs(UnmanagedType.LPArray)] byte[] input, int inputSize, IntPtr paddingInfo,
        [MarshalAs(UnmanagedType.LPArray)] byte[] output, int outputSize, out int resultSize, int flags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(out NCryptInterop.SafeNCryptProviderHandle provider,
                                                                         string providerName, uint flags);

    [DllImport("ncrypt.dll", CharSet = CharSet.Unicode)]
    public static extern uint NCryptImportKey(
        NCryptInterop.SafeNCryptProviderHandle provider, IntPtr importKey, string blobType, IntPtr parameterList,
        out NCryptInterop.SafeNCryptKeyHandle key, [MarshalAs(UnmanagedType.LPArray)] byte[] data,
        int dataSize, uint flags);

    /// <summary>
    /// Any nonzero status throws, with the status in decimal as the message; status 5 gives message
    /// "5".
    /// </summary>
    public static void CheckResult(uint status)
    {
        if (status != 0)
        {
            var code = status;
            throw new System.InvalidOperationException(code.ToString());
        }
    }
}
