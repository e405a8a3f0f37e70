/// <summary>
/// Binds Windows ncrypt.dll to open a key storage provider, import a key blob into it and encrypt
/// bytes with that key. Provider and key handles are wrapped in SafeHandle subclasses, so
/// NCryptFreeObject frees the native objects when the handles are disposed or finalized.
/// ThrowOnError turns the status codes returned by the native calls into exceptions. Importing
/// takes a provider handle, and encrypting takes the key handle that the import returns.
/// </summary>
internal static class NCryptInterop
{
    [System.Runtime.InteropServices.DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(System.IntPtr hObject);

    /// <summary>
    /// resultSize receives the number of bytes the call wrote into output.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(
        NCryptInterop.SafeKeyHandle key,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
        byte[] input,
        int inputSize,
        System.IntPtr paddingInfo,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
        byte[] output,
        int outputSize,
        out int resultSize,
        int flags);

    /// <summary>
    /// The blob type string is marshalled as UTF-16; on success the out handle owns the imported
    /// key.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("ncrypt.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern uint NCryptImportKey(
        NCryptInterop.SafeProviderHandle provider,
        System.IntPtr importKey,
        string blobType,
        System.IntPtr parameterList,
        out NCryptInterop.SafeKeyHandle key,
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)]
        byte[] data,
        int dataSize,
        uint flags);

    [System.Runtime.InteropServices.DllImport("ncrypt.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(
        out NCryptInterop.SafeProviderHandle provider,
        string providerName,
        uint flags);

    /// <summary>
    /// A nonzero status such as 5 becomes an InvalidOperationException whose message is just "5".
    /// </summary>
    public static void ThrowOnError(uint status)
    {
        if (status != 0)
        {
            throw new System.InvalidOperationException(status.ToString());
        }
    }

    [System.Security.SecurityCritical]
    public sealed class SafeKeyHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle() : base(true)
        {
        }

        /// <summary>
        /// Only zero counts as invalid here, whereas the base class would also reject -1.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return handle == System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Release counts as successful only when NCryptFreeObject returns a zero status.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptInterop.NCryptFreeObject(handle) == 0;
        }
    }

    [System.Security.SecurityCritical]
    public sealed class SafeProviderHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle() : base(true)
        {
        }

        public override bool IsInvalid
        {
            get
            {
                return handle == System.IntPtr.Zero;
            }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptInterop.NCryptFreeObject(handle) == 0;
        }
    }

    /// <summary>
    /// One uint and five ints, laid out sequentially in declared order by default: 24 bytes.
    /// </summary>
    public struct KeyDataHeader
    {
        public uint Magic;
        public int Length;
        public int Offset;
        public int Flags;
        public int Reserved;
        public int Size;
    }
}
