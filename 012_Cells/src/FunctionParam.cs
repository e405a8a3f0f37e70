/*
 * Builds a 12-byte record body of type 512. Bytes 0-3 hold the encoded context, with ExtendedSheet
 * and ExtendedTable encoded as Sheet and Table; bytes 4-7 hold the level and bytes 8-11 the
 * selected index. BitConverter writes each value in the machine's byte order.
 */
using System;

internal sealed class FunctionParam : RecordBase3
{
	internal FunctionParam(SelectionState state)
	{
		typeCode = 512;
		bodyBytes = new byte[12];
		if (state.GetContext() == Context3.ExtendedSheet)
		{
			Array.Copy(BitConverter.GetBytes(BitCodec.camj(Context3.Sheet)), 0, bodyBytes, 0, 4);
		}
		else if (state.GetContext() == Context3.ExtendedTable)
		{
			Array.Copy(BitConverter.GetBytes(BitCodec.camj(Context3.Table)), 0, bodyBytes, 0, 4);
		}
		else
		{
			Array.Copy(BitConverter.GetBytes(BitCodec.camj(state.GetContext())), 0, bodyBytes, 0, 4);
		}
		Array.Copy(BitConverter.GetBytes(state.GetLevel()), 0, bodyBytes, 4, 4);
		Array.Copy(BitConverter.GetBytes(state.selectedIndex), 0, bodyBytes, 8, 4);
	}
}
