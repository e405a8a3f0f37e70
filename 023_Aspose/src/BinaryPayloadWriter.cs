/*
 * Writes numbers and byte arrays into a ByteBuffer at its current position. Each single-value
 * Write method wraps its value in a one-element array and calls the matching array method. That
 * method turns the values into bytes with an overridable CopyToBuffer and writes them as one
 * block. Buffer.BlockCopy copies memory as laid out, so values come out in the machine's native
 * byte order unless a subclass overrides CopyToBuffer. Position and length are read and changed
 * through the same buffer, so writes after SetPosition land at the new offset.
 */
using System.IO;
using System.Text;
using System;

internal class BinaryPayloadWriter : ImageFormatBase, IBinaryWriter
{
	private readonly ByteBuffer buffer;

	public BinaryPayloadWriter(ByteBuffer d)
	{
		buffer = d;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public object GetTarget()
	{
		return buffer.GetTarget();
	}

	public long GetPosition()
	{
		return buffer.GetPosition();
	}

	public void SetPosition(long d)
	{
		// The position is absolute, counted from the start of the buffer.
		buffer.Seek(d, SeekMode.Begin);
	}

	public void WriteStream(MemoryStream d)
	{
		// MemoryStream.WriteTo copies the stream's whole contents, whatever its Position.
		d.WriteTo(buffer.GetStream());
	}

	public void WriteBytesRange(byte[] d, int v, int c)
	{
		buffer.Write(d, v, c);
	}

	public void WriteBytes(byte[] d)
	{
		buffer.Write(d);
	}

	public void WriteDouble(double d)
	{
		this.WriteDoubles(new[] { d });
	}

	public void WriteDoubles(double[] d)
	{
		// Each double takes 8 bytes, so three values become one 24-byte write.
		byte[] byte_d = new byte[d.Length * 8];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteSingle(float d)
	{
		this.WriteSingles(new float[] { d });
	}

	public void WriteSingles(float[] d)
	{
		byte[] byte_d = new byte[d.Length * 4];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteUIntPair(UIntPair2 d)
	{
		this.WriteUIntPairs(new UIntPair2[] { d });
	}

	public void WriteIntPair(Rational d)
	{
		this.WriteIntPairs(new Rational[] { d });
	}

	public void WriteUIntPairs(UIntPair2[] d)
	{
		for (int i = 0; i < d.Length; i++)
		{
			UIntPair2 pair = d[i];
			byte[] value1 = new byte[4];
			byte[] value2 = new byte[4];
			// A null pair still writes 8 zero bytes, which keeps later pairs at fixed 8-byte
			// steps.
			if (pair != null)
			{
				CopyToBuffer(new uint[] { pair.GetFirst() }, value1);
				CopyToBuffer(new uint[] { pair.GetSecond() }, value2);
			}
			buffer.Write(value1);
			buffer.Write(value2);
		}
	}

	public void WriteIntPairs(Rational[] d)
	{
		for (int i = 0; i < d.Length; i++)
		{
			Rational rational = d[i];
			byte[] value1 = new byte[4];
			byte[] value2 = new byte[4];
			// A null rational also writes 8 zero bytes, numerator then denominator.
			if (rational != null)
			{
				CopyToBuffer(new int[] { rational.GetNumerator() }, value1);
				CopyToBuffer(new int[] { rational.GetDenominator() }, value2);
			}
			buffer.Write(value1);
			buffer.Write(value2);
		}
	}

	public void WriteSByte(sbyte d)
	{
		byte[] byte_d = new byte[1];
		byte_d[0] = (byte)d;
		buffer.Write(byte_d);
	}

	public void WriteSBytes(sbyte[] d)
	{
		byte[] byte_d = new byte[d.Length];
		// BlockCopy copies the bits unchanged, so -1 is written as 0xFF.
		Buffer.BlockCopy(d, 0, byte_d, 0, byte_d.Length);
		buffer.Write(byte_d);
	}

	public void WriteInt32s(int[] d)
	{
		byte[] byte_d = new byte[d.Length * 4];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteInt16(short d)
	{
		this.WriteInt16s(new short[] { d });
	}

	public void WriteInt16s(short[] d)
	{
		byte[] byte_d = new byte[d.Length * 2];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteInt32(int d)
	{
		this.WriteInt32s(new[] { d });
	}

	public void WriteByte(byte d)
	{
		byte[] byte_d = new byte[1];
		byte_d[0] = d;
		buffer.Write(byte_d);
	}

	public void WriteUInt32(uint d)
	{
		this.WriteUInt32s(new[] { d });
	}

	public void WriteUInt32s(uint[] d)
	{
		byte[] byte_d = new byte[d.Length * 4];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteUInt16(ushort d)
	{
		this.WriteUInt16s(new ushort[] { d });
	}

	public void WriteUInt16s(ushort[] d)
	{
		byte[] byte_d = new byte[d.Length * 2];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteInt64(long d)
	{
		this.WriteInt64s(new long[] { d });
	}

	public void WriteInt64s(long[] d)
	{
		byte[] byte_d = new byte[d.Length * 8];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	public void WriteUInt64(ulong d)
	{
		this.WriteUInt64s(new[] { d });
	}

	public void WriteUInt64s(ulong[] d)
	{
		byte[] byte_d = new byte[d.Length * 8];
		CopyToBuffer(d, byte_d);
		buffer.Write(byte_d);
	}

	internal void ExtendToPosition()
	{
		ByteBuffer target = this.buffer;
		long stream_position = target.GetPosition();
		long stream_length = target.GetLength();
		// Grows the buffer only when the position has moved past the end; length 100 and position
		// 120 give length 120.
		if (stream_position > stream_length)
		{
			target.SetLength(target.GetLength() + (stream_position - stream_length));
		}
	}

	/// <summary>
	/// Keeps only the low 32 bits; it is virtual so a subclass can write a wider field.
	/// </summary>
	internal virtual void WriteOffset32(long d)
	{
		this.WriteUInt32((uint)d);
	}

	internal virtual void WriteTruncated32(ulong d)
	{
		this.WriteUInt32((uint)d);
	}

	internal virtual void WriteTruncated16(ulong d)
	{
		this.WriteUInt16((ushort)d);
	}

	/// <summary>
	/// Writes ComponentBits as a ushort, then the constant 42, then an offset. The offset is read
	/// after those 4 bytes, so a header at 0 with ComponentBits 8 records 4 + 8 = 12.
	/// </summary>
	internal protected virtual void WriteHeaderFields()
	{
		this.WriteUInt16((ushort)this.ComponentBits());
		this.WriteInt16((short)42);
		WriteOffset32(this.GetPosition() + this.ComponentBits());
	}

	/// <summary>
	/// Each overload copies d.Length times the element size, so v must be at least that long.
	/// </summary>
	protected virtual void CopyToBuffer(int[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 4);
	}

	protected virtual void CopyToBuffer(UIntPair2[] d, byte[] v)
	{
		// Pair i lands at byte i*8, first value then second, each from BitConverter in native
		// order.
		for (int i = 0; i < d.Length; i++)
		{
			byte[] data = BitConverter.GetBytes(d[i].GetFirst());
			byte[] data2 = BitConverter.GetBytes(d[i].GetSecond());
			Buffer.BlockCopy(data, 0, v, i * 8, 4);
			Buffer.BlockCopy(data2, 0, v, (i * 8) + 4, 4);
		}
	}

	protected virtual void CopyToBuffer(uint[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 4);
	}

	protected virtual void CopyToBuffer(short[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 2);
	}

	protected virtual void CopyToBuffer(ushort[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 2);
	}

	protected virtual void CopyToBuffer(float[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 4);
	}

	protected virtual void CopyToBuffer(double[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 8);
	}

	protected virtual void CopyToBuffer(long[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 8);
	}

	protected virtual void CopyToBuffer(ulong[] d, byte[] v)
	{
		Buffer.BlockCopy(d, 0, v, 0, d.Length * 8);
	}
}
