/// <summary>
/// P/Invoke bindings to the Windows CNG key storage library ncrypt.dll. A caller opens a storage
/// provider, imports a key blob through that provider handle and then encrypts with the resulting
/// key handle. Both handle types are SafeHandle subclasses that free themselves with
/// NCryptFreeObject. Each native call returns a status, and ThrowIfFailed turns any non-zero status
/// into an exception.
/// </summary>
internal static class NCryptNative
{
    [System.Runtime.InteropServices.DllImport("ncrypt.dll")]
    public static extern uint NCryptFreeObject(System.IntPtr handle);

    [System.Runtime.InteropServices.DllImport("ncrypt.dll")]
    public static extern uint NCryptEncrypt(NCryptNative.SafeKeyHandle key, 
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] input, 
    int inputSize, System.IntPtr paddingInfo, 
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] output, 
    int outputSize, 
    out int resultSize, 
    int flags);

    [System.Runtime.InteropServices.DllImport("ncrypt.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern uint NCryptImportKey(NCryptNative.SafeProviderHandle provider, System.IntPtr importKey, 
    string blobType, 
    System.IntPtr parameterList, 
    out NCryptNative.SafeKeyHandle key, 
    [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] data, 
    int dataSize, 
    uint flags);

    [System.Runtime.InteropServices.DllImport("ncrypt.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public static extern uint NCryptOpenStorageProvider(
      out NCryptNative.SafeProviderHandle provider, 
      string providerName, 
      uint flags);

    public static void ThrowIfFailed(uint status)
    {
        if (status == 0U)
            return;
        uint code = status;
        // The message is the status in decimal, so for example 0x80090029 becomes "2148073513" and
        // must be converted back to hex to match documented codes.
        throw new System.InvalidOperationException(code.ToString());
    }

    [System.Security.SecurityCritical]
    public sealed class SafeProviderHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Passing true marks the handle as owned, so disposal or finalization calls ReleaseHandle.
        /// </summary>
        public SafeProviderHandle()
          : base(true)
        {
        }

        /// <summary>
        /// Only zero counts as invalid here, whereas the base class also treats -1 as invalid.
        /// </summary>
        public override bool IsInvalid
        {
            get
            {
                return this.handle == System.IntPtr.Zero;
            }
        }

        /// <summary>
        /// Returning false when NCryptFreeObject reports a non-zero status tells the runtime that
        /// the release failed.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return NCryptNative.NCryptFreeObject(this.handle) == 0U;
        }
    }

    [System.Security.SecurityCritical]
    public sealed class SafeKeyHandle : Microsoft.Win32.SafeHandles.SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle()
          : base(true)
        {
        }

        public override bool IsInvalid
        {
            get
            {
                return this.handle == System.IntPtr.Zero;
            }
        }

        protected override bool ReleaseHandle()
        {
            return NCryptNative.NCryptFreeObject(this.handle) == 0U;
        }
    }

    public struct KeyBufferDescriptor
    {
        public uint Version;
        public int Length;
        public int Type;
        public int Flags;
        public int Reserved;
        public int Size;
    }
}
