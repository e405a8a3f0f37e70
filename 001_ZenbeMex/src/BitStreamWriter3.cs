/*
 * Writes a bit stream to the wrapped stream by filling the base class's current byte one bit at a
 * time and writing each completed byte. WriteInt breaks an integer into per-byte WriteBits calls.
 * WriteBits sends each bit to WriteBit. WriteBit writes and resets the byte after the eighth bit,
 * and Flush writes a trailing partial byte.
 */
using System;


internal sealed class BitStreamWriter3 : BitStreamBase, IDisposable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	readonly System.IO.BinaryWriter writer;

	internal BitStreamWriter3(System.IO.Stream stream, bool option) : base(option)
	{
		writer = new System.IO.BinaryWriter(stream);
	}

	public void WriteBit(bool bit)
	{
		SetCurrentBit(bit);

		++BitCount;
		if (BitCount < 8)
			return;
		WriteCurrentByte();
		ResetByte();
	}

	public void WriteBits(byte value, int count)
	{
		if (count == 0)
			return;
		if (count < 0 || count > 8)
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1247145095));

		// The mask starts at the highest of the count bits, so bits go out high to low: value 5
		// with count 3 writes 1, 0, 1.
		int mask = 1 << (count - 1);
		for (int i = 0; i < count; i++)
		{
			bool bit = (value & mask) != 0;
			WriteBit(bit);
			mask >>= 1;
		}
	}

	public void WriteInt(int value, int count)
	{
		if (count == 0)
			return;
		if (count < 0 || count > 31)
			throw new System.ArgumentOutOfRangeException(StringTable.Get(1247145084));

		byte[] bytes = System.BitConverter.GetBytes(value);
		// For count 12 this gives index 1 and firstCount 4: the low 4 bits of bytes[1] go first,
		// then all 8 bits of bytes[0].
		int index = (count - 1) / 8;
		int firstCount = count - index * 8;

		WriteBits(bytes[index--], firstCount);
		while (index >= 0)
			WriteBits(bytes[index--], 8);
	}

	public void Dispose() => writer.Close();

	internal void Flush()
	{
		if (BitCount < 1)
			return;
		WriteCurrentByte();
	}

	void WriteCurrentByte()
	{
		writer.Write(CurrentByte);
		// Flushing after every byte pushes each completed byte through to the underlying stream
		// immediately.
		writer.Flush();
	}

	void SetCurrentBit(bool bit)
		=> CurrentByte = (byte) BitUtils.SetOrClearBits(CurrentByte, GetBitMask(), bit);
}
