/*
 * Declares P/Invoke entry points into the Windows CNG library ncrypt.dll for opening a key storage
 * provider, importing a key blob, encrypting and freeing objects. It also defines SafeHandle
 * wrappers that free their handle through NCryptFreeObject when released. Each native call returns
 * a status code, and ThrowIfFailed turns that code into an exception. A provider handle from
 * OpenStorageProvider is needed for ImportKey, and the key handle ImportKey produces is what
 * EncryptData takes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32.SafeHandles;

internal static class NCryptNative
{
	[DllImport("ncrypt.dll", EntryPoint = "NCryptFreeObject", CallingConvention = CallingConvention.Winapi)]
	public static extern uint FreeNCryptObject(IntPtr handle);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptEncrypt", CallingConvention = CallingConvention.Winapi)]
	public static extern uint EncryptData(NCryptKeyHandle handle, [MarshalAs(UnmanagedType.LPArray)] byte[] pbInput, int cbInput, IntPtr pPaddingInfo, [MarshalAs(UnmanagedType.LPArray)] byte[] pbOutput, int cbOutput, out int pcbResult, int dwFlags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptImportKey", CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Unicode)]
	public static extern uint ImportKey(NCryptProviderHandle hProvider, IntPtr hImportKey, string pszBlobType, IntPtr pParameterList, out NCryptKeyHandle phKey, [MarshalAs(UnmanagedType.LPArray)] byte[] pbData, int cbData, uint dwFlags);

	[DllImport("ncrypt.dll", EntryPoint = "NCryptOpenStorageProvider", CallingConvention = CallingConvention.Winapi, CharSet = CharSet.Unicode)]
	public static extern uint OpenStorageProvider(out NCryptProviderHandle phProvider, string pszProviderName, uint dwFlags);

	/// <summary>
	/// Any nonzero status counts as failure, and the message is only the status as a decimal
	/// number, e.g. 0x80000001 becomes "2147483649".
	/// </summary>
	public static void ThrowIfFailed(uint status)
	{
	    if (status != 0U)
	    {
	        uint code = status;
	        throw new InvalidOperationException(code.ToString());
	    }
	}

	[SecurityCritical]
	public sealed class NCryptProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
	    public NCryptProviderHandle()
	        : base(true)
	    {
	    }

	    /// <summary>
	    /// This override treats only IntPtr.Zero as invalid, so a value of -1 is handled as a live
	    /// handle.
	    /// </summary>
	    public override bool IsInvalid
	    {
	        get { return this.handle == IntPtr.Zero; }
	    }

	    /// <summary>
	    /// The runtime calls this once, when the handle is disposed or finalized, and the release
	    /// reports success only when NCryptFreeObject returns 0.
	    /// </summary>
	    protected override bool ReleaseHandle()
	    {
	        return NCryptNative.FreeNCryptObject(this.handle) == 0U;
	    }
	}

	[SecurityCritical]
	public sealed class NCryptKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
	{
	    public NCryptKeyHandle()
	        : base(true)
	    {
	    }

	    public override bool IsInvalid
	    {
	        get { return this.handle == IntPtr.Zero; }
	    }

	    protected override bool ReleaseHandle()
	    {
	        return NCryptNative.FreeNCryptObject(this.handle) == 0U;
	    }
	}

	/// <summary>
	/// Value type with one uint followed by five ints, all 32 bits wide, laid out in declaration
	/// order by default.
	/// </summary>
	public struct KeyBlobHeader
	{
		public uint version;

		public int cbBuffer;

		public int cbKeyLength;

		public int cbHeader;

		public int cbFlags;

		public int cbReserved;
	}
}
