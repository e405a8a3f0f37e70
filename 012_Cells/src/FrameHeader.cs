using System;
using System.Runtime.CompilerServices;

internal sealed class FrameHeader : PayloadRecord
{
	/// <summary> Initializes a new instance of the <see cref="FrameHeader" /> class.</summary>
	internal FrameHeader()
	{
		// Fixed kind code with a six-byte payload; SetFields writes into bytes 0, 2-3 and 4-5.
		SetKind((short)4135);
		SetSize((short)6);
		payload = new byte[6];
	}

	/// <summary>Sets the bytes in record.
	/// 
	/// </summary>
	internal void SetDefaults()
	{
		// Byte 1 is never written here, so it keeps its zero from the new array.
		payload[0] = 4;
		payload[2] = 1;
		payload[4] = byte.MaxValue;
		payload[5] = byte.MaxValue;
	}

	/// <summary>Sets the bytes in record.
	/// 
	/// </summary>
	internal void SetType(byte iMEModeStatus)
	{
            FrameHeader header = this;
		header.payload[0] = iMEModeStatus;
	}

	/// <summary>Sets the bytes in record.
	/// 
	/// </summary>
	internal void SetFields(byte iMEModeStatus, int indexSheetInExternaBook, int externBookIndex)
	{
		payload[0] = iMEModeStatus;
		// Both indexes are cut to 16 bits, so values above 65535 wrap; BitConverter gives the
		// platform byte order.
		Array.Copy(BitConverter.GetBytes((ushort)indexSheetInExternaBook), 0, payload, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)externBookIndex), 0, payload, 4, 2);
	}
}
