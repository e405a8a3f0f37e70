/*
 * Builds a fixed eight-byte record of kind 4102, and each setter writes codes at fixed payload
 * offsets. SetPorts and SetSingleCode both put 0xFF at offsets 0 and 1 and a 16-bit value at
 * offset 2.
 */
using System;

internal sealed class ValueRecord : PayloadRecord
{
	internal ValueRecord()
	{
		SetKind(4102);
		SetSize(8);
		payload = new byte[8];
	}

	internal void SetSecondaryCode()
	{
		payload[4] = 2;
	}

	internal void SetPorts(int first, int second)
	{
		payload[0] = byte.MaxValue;
		payload[1] = byte.MaxValue;
		// Values are truncated to 16 bits and written in machine byte order.
		Array.Copy(BitConverter.GetBytes((ushort)first), 0, payload, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)second), 0, payload, 4, 2);
	}

	internal void SetSingleCode(int code)
	{
		payload[0] = byte.MaxValue;
		payload[1] = byte.MaxValue;
		Array.Copy(BitConverter.GetBytes((ushort)code), 0, payload, 2, 2);
		payload[4] = 1;
	}

	internal void SetEnabledFlag(bool enabled)
	{
		if (enabled)
		{
			payload[6] |= 1;
		}
	}

	[ToggleAttribute(true)]
	internal void SetStatus(BuildOptions options)
	{
		// Rejects options 0 to 11, 14 to 20 and 69 to 72; each unsigned cast turns a range test
		// into one comparison.
		if ((uint)options <= 11u || (uint)(options - 14) <= 6u || (uint)(options - 69) <= 3u)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188056437));
		}
		payload[4] = 253;
		payload[5] = byte.MaxValue;
	}
}
