/*
 * Converts booleans to and from one-byte arrays, and uint values to and from four-byte arrays
 * through eFq, throwing InvalidOperationException when the array length is wrong.
 */
using System;
namespace a
{
	/// <exclude />
	internal static class DFE
	{
		internal static bool d(byte[] bytes)
		{
			if (bytes.Length != 1)
			{
				throw new InvalidOperationException(YFP.O(-744751632) + bytes.Length);
			}
			// Decoding is strict: a byte of 2 throws instead of being read as true.
			switch (bytes[0])
			{
			case 0:
				return false;
			case 1:
				return true;
			default:
				throw new InvalidOperationException(YFP.O(-744751696) + bytes[0]);
			}
		}

		internal static byte[] v(bool value)
		{
			return new byte[1] { Convert.ToByte(value) };
		}

		internal static uint c(byte[] bytes)
		{
			if (bytes.Length != 4)
			{
				throw new InvalidOperationException(YFP.O(-744751741) + bytes.Length);
			}
			return eFq.a(bytes);
		}

		internal static byte[] t(uint value)
		{
			return eFq.E(value);
		}
	}
}
