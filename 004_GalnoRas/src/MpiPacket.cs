/*
 * Holds a non-negative big integer read from or written to a byte stream as a two-byte bit length
 * followed by the value's unsigned bytes.
 */
using System;

internal sealed class MpiPacket : BlockBase
{
	private readonly BigNumber value;

	public MpiPacket(ByteReader bcpgIn)
	{
		if (bcpgIn == null)
		{
			throw new ArgumentNullException(nameof(bcpgIn));
		}

		// The two bytes form a big-endian bit count, rounded up to whole bytes; a bit length of 9
		// gives (9 + 7) / 8 = 2 bytes.
		int length                    = ((bcpgIn.ReadByte() << 8 | bcpgIn.ReadByte()) + 7) / 8;
		var  bytes                     = new byte[length];
		bcpgIn.ReadFully(bytes);
		// Sign argument 1 makes the bytes read as a positive magnitude.
		value = new BigNumber(1, bytes);
	}

	public MpiPacket(BigNumber val)
	{
		if (val == null)
		{
			throw new ArgumentNullException(nameof(val));
		}

		if (val.SignValue() < 0)
		{
			throw new ArgumentException("Values must be positive", nameof(val));
		}

		this.value = val;
	}

	public BigNumber GetValue() => value;

	public override void Encode(ByteWriter bcpgOut)
	{
		bcpgOut.WriteShort((short)value.BitLength());
		bcpgOut.WriteBytes(value.ToUnsignedByteArray());
	}

	/// <summary>
	/// Writes the same layout as Encode for a value without building a packet.
	/// </summary>
	internal static void WriteValue(ByteWriter bcpgOut, BigNumber value)
	{
		bcpgOut.WriteShort((short)value.BitLength());
		bcpgOut.WriteBytes(value.ToUnsignedByteArray());
	}
}
