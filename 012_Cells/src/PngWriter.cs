/*
 * Copies a PNG stream to an output and inserts two pooled-name chunks, followed by the image data,
 * at fixed points in the chunk order. HasMoreChunks receives each chunk header from the base
 * reader. It copies the chunk and writes whatever insertions are due, either before or after the
 * chunk depending on its type. The stage field counts the insertions done, from 0 to 3, so each
 * insertion is written once. ReadChunks finishes any insertions the input never triggered.
 */
using System;

internal sealed partial class PngWriter : PngChunkReader
{
	public PngWriter(byte[] imageData, System.IO.Stream output)
	{
		this.imageData = imageData;
		this.output = output;
	}

	public override void ReadChunks(System.IO.Stream input)
	{
		// This writes the standard 8-byte PNG signature before any chunk.
		this.HeaderBuffer[0] = 137;
		this.HeaderBuffer[1] = 80;
		this.HeaderBuffer[2] = 78;
		this.HeaderBuffer[3] = 71;
		this.HeaderBuffer[4] = 13;
		this.HeaderBuffer[5] = 10;
		this.HeaderBuffer[6] = 26;
		this.HeaderBuffer[7] = 10;
		this.output.Write(this.HeaderBuffer, 0, this.HeaderBuffer.Length);
		base.ReadChunks(input);
		// Insertions not yet made by the time the input ends are written here, in the same order
		// as elsewhere.
		switch (this.stage)
		{
		case 0:
			this.WriteChunk(StringPool.Lookup(-187826987));
			this.stage++;
			this.WriteChunk(StringPool.Lookup(-187826978));
			this.stage++;
			this.WriteImageData();
			this.stage++;
			break;
		case 1:
			this.WriteChunk(StringPool.Lookup(-187826978));
			this.stage++;
			this.WriteImageData();
			this.stage++;
			break;
		case 2:
			this.WriteImageData();
			this.stage++;
			break;
		}
	}

	protected override bool HasMoreChunks()
	{
		// With all three insertions done, every later chunk, including further IDAT chunks, is
		// copied untouched.
		if (this.stage > 2)
		{
			this.CopyChunk();
		}
		else if (this.HeaderBuffer[4] == 73 && this.HeaderBuffer[5] == 72 && this.HeaderBuffer[6] == 68 && this.HeaderBuffer[7] == 82)
		{
			// The IHDR chunk is copied first, and the first named chunk follows straight after it.
			this.CopyChunk();
			this.WriteChunk(StringPool.Lookup(-187826987));
			this.stage++;
		}
		else if (this.HeaderBuffer[4] == 98 && this.HeaderBuffer[5] == 75 && this.HeaderBuffer[6] == 71 && this.HeaderBuffer[7] == 68)
		{
			// After a bKGD chunk, any named chunks still pending are written after it.
			this.CopyChunk();
			switch (this.stage)
			{
			case 0:
				this.WriteChunk(StringPool.Lookup(-187826987));
				this.stage++;
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				break;
			case 1:
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				break;
			}
		}
		else if (this.HeaderBuffer[4] == 99 && this.HeaderBuffer[5] == 77 && this.HeaderBuffer[6] == 80 && this.HeaderBuffer[7] == 80)
		{
			// For this chunk type, the pending named chunks go before the chunk instead of after
			// it.
			switch (this.stage)
			{
			case 0:
				this.WriteChunk(StringPool.Lookup(-187826987));
				this.stage++;
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				break;
			case 1:
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				break;
			}
			this.CopyChunk();
		}
		else if (this.HeaderBuffer[4] == 73 && this.HeaderBuffer[5] == 68 && this.HeaderBuffer[6] == 65 && this.HeaderBuffer[7] == 84)
		{
			// Before the first IDAT chunk, any pending named chunks and then the image data are
			// written, which brings stage to 3.
			switch (this.stage)
			{
			case 0:
				this.WriteChunk(StringPool.Lookup(-187826987));
				this.stage++;
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				this.WriteImageData();
				this.stage++;
				break;
			case 1:
				this.WriteChunk(StringPool.Lookup(-187826978));
				this.stage++;
				this.WriteImageData();
				this.stage++;
				break;
			case 2:
				this.WriteImageData();
				this.stage++;
				break;
			}
			this.CopyChunk();
		}
		else
		{
			this.CopyChunk();
		}
		// This always returns true.
		return true;
	}

	private void CopyChunk()
	{
		this.output.Write(this.HeaderBuffer, 0, this.HeaderBuffer.Length);
		int num = this.ReadChunkLength();
		// A negative length throws InvalidDataException. The 8-byte header has already been
		// written to the output by then.
		if (num < 0)
		{
			throw new System.IO.InvalidDataException();
		}
		// This is the data length plus the 4-byte CRC that follows the data, so a length of 13
		// copies 17 bytes.
		long remaining = (long)num + 4L;
		// The buffer is capped at 8192 bytes. The chunk is gathered in memory and written only
		// when complete, so a chunk cut short by the end of input leaves only its header in the
		// output.
		byte[] array = new byte[(int)Math.Min(remaining, 8192L)];
		using (System.IO.MemoryStream chunk = new System.IO.MemoryStream())
		{
			while (remaining > 0L)
			{
				int num2 = this.BaseStream.Read(array, 0, (int)Math.Min(remaining, (long)array.Length));
				if (num2 <= 0)
				{
					return;
				}
				chunk.Write(array, 0, num2);
				remaining -= (long)num2;
			}
			chunk.WriteTo(this.output);
		}
	}

	/// <summary>
	/// Writes the four BitConverter bytes in reverse order, which produces big-endian output when
	/// BitConverter is little-endian.
	/// </summary>
	private void WriteBigEndian(int value, System.IO.Stream target)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		for (int i = 3; i > -1; i--)
		{
			target.WriteByte(bytes[i]);
		}
	}

	private byte[] imageData;

	private System.IO.Stream output;

	/// <summary>
	/// This counts insertions made: 0 for none, 1 after the first named chunk, 2 after both named
	/// chunks, and 3 once the image data is written.
	/// </summary>
	private int stage;
}
