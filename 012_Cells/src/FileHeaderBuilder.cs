/*
 * Builds the fixed 18-byte payload of a kind-61 record from an ExtendedRecord2's fields, then lets
 * callers change it in place: bits 3, 4 and 5 of the flag byte at offset 8, and the 16-bit values
 * at offsets 10 and 12.
 */
using System;

internal sealed class FileHeaderBuilder : PayloadRecord
{
	internal FileHeaderBuilder(ExtendedRecord2 record)
	{
		this.SetKind(61);
		// A short argument cannot convert implicitly to ushort, so this calls the base SetSize,
		// not the local overload that writes into payload.
		this.SetSize((short)18);
		this.payload = new byte[18];
		Array.Copy(BitConverter.GetBytes((ushort)record.cbwz), 0, this.payload, 0, 2);
		Array.Copy(BitConverter.GetBytes((ushort)record.cbwy), 0, this.payload, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)record.cbwx), 0, this.payload, 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)record.cbww), 0, this.payload, 6, 2);
		this.payload[14] = 1;
		this.payload[16] = 88;
		this.payload[17] = 2;
		Array.Copy(BitConverter.GetBytes((ushort)record.cbwu), 0, this.payload, 10, 2);
		Array.Copy(BitConverter.GetBytes((ushort)record.cbwv), 0, this.payload, 12, 2);
		Array.Copy(BitConverter.GetBytes((ushort)record.cbxb), 0, this.payload, 16, 2);
		if (record.cbwt != 0)
		{
			this.payload[8] |= 1;
		}
		if (record.cbxc)
		{
			this.payload[8] |= 2;
		}
		if (record.cbxd)
		{
			this.payload[8] |= 8;
		}
		if (record.cbxe)
		{
			this.payload[8] |= 16;
		}
		if (record.cbxa)
		{
			this.payload[8] |= 32;
		}
	}
	internal void SetSize(ushort value)
	{
		Array.Copy(BitConverter.GetBytes(value), 0, this.payload, 10, 2);
	}
	internal void SetFlagBit3(bool value)
	{
		if (value)
		{
			this.payload[8] = (byte)((int)this.payload[8] | 8);
			return;
		}
		// 247 is every bit but 8, so only bit 3 is cleared.
		this.payload[8] = (byte)((int)this.payload[8] & 247);
	}
	internal void SetFlagBit4(bool value)
	{
		if (value)
		{
			this.payload[8] = (byte)((int)this.payload[8] | 16);
			return;
		}
		this.payload[8] = (byte)((int)this.payload[8] & 239);
	}
	internal void SetFlagBit5AndValue(bool flag, int value)
	{
		if (flag)
		{
			this.payload[8] = (byte)((int)this.payload[8] | 32);
		}
		else
		{
			this.payload[8] = (byte)((int)this.payload[8] & 223);
		}
		// Only the first two bytes of value are copied, in host byte order; 300 becomes 0x2C, 0x01
		// on a little-endian machine.
		Array.Copy(BitConverter.GetBytes(value), 0, this.payload, 12, 2);
	}
}
