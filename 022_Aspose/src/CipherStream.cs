/*
 * Wraps a destination stream so that each write is passed through a CodeTableState seeded from the
 * iv bytes, then written on to iqd in chunks of at most 4192 bytes.
 */
using System;
using System.IO;

internal sealed class CipherStream : aek
{
	/// <summary>
	/// Uses the whole iv array; a null iv throws when iv.Length is read for the chained call.
	/// </summary>
	public CipherStream(Stream destination, byte[] iv) : this(destination, iv, 0, iv.Length)
	{
	}

	public CipherStream(Stream destination, byte[] iv, int index, int count) : base(destination)
	{
		this.singleByte = new byte[1];
		this.codeTable = new CodeTableState();
		this.codeTable.luo(iv, index, count);
	}

	public override void Write(byte[] buffer, int index, int count)
	{
		// Sizing the buffer by the smaller of count and 4192 means a 10000-byte write runs as
		// chunks of 4192, 4192 and 1616.
		byte[] tmp = new byte[Math.Min(count, 4192)];
		while (count > 0)
		{
			int tmpLen = Math.Min(count, tmp.Length);
			this.codeTable.lun(buffer, index, tmpLen, tmp, 0);
			this.iqd.Write(tmp, 0, tmpLen);
			count -= tmpLen;
			index += tmpLen;
		}
	}

	public override void WriteByte(byte b)
	{
		this.singleByte[0] = b;
		this.Write(this.singleByte, 0, 1);
	}

	private readonly CodeTableState codeTable;

	private readonly byte[] singleByte;
}
