using System;
using System.Runtime.InteropServices;

namespace MFiles.DocUtils
{
	/// <summary>
	/// An error of the vault: ErrorCode is the vault's error number, the low word of the COM error
	/// (181 = file not found).
	/// </summary>
	public class MFilesException : Exception
	{
		public MFilesException(string message, COMException innerException)
			: base(message, innerException)
		{
			this.ErrorCode = (uint)(innerException.ErrorCode & 0xFFFF);
		}

		public uint ErrorCode { get; private set; }
	}
}
