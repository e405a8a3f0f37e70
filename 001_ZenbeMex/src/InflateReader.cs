/*
 * Wraps a stream in a BinaryReader that decompresses as it reads. It reads raw input in 512-byte
 * chunks into a buffer shared with a CompressionStream, and each output request runs the inflater
 * until bytes appear or input ends. The constructor that takes a level makes ReadBlock call
 * InflateStep, and the other one makes it call DeflateWithFlush. The current bitOffset is passed
 * on every inflater call.
 */
using System.IO;

internal sealed class InflateReader : BinaryReader
{
	protected int bitOffset;

	protected byte[] buffer;

	protected bool isZlibMode;

	internal Stream innerStream;

	internal bool reachedEnd;

	protected CompressionStream inflater = new CompressionStream();

	protected int bufferSize = 512;

	protected byte[] singleByte = new byte[1];

	public InflateReader(Stream stream)
		: base(stream)
	{
		ResetBuffer();
		innerStream = stream;
		inflater.InitDefault();
		isZlibMode = false;
		inflater.ecso = buffer;
		inflater.ecsp = 0;
		inflater.InputAvailable = 0;
	}

	public InflateReader(Stream stream, int level)
		: base(stream)
	{
		ResetBuffer();
		innerStream = stream;
		inflater.InitDefaultLevel(level);
		isZlibMode = true;
		inflater.ecso = buffer;
		inflater.ecsp = 0;
		inflater.InputAvailable = 0;
	}

	internal void ResetBuffer()
	{
		bitOffset = 0;
		buffer = new byte[bufferSize];
	}

	public int GetBitOffset()
	{
		return bitOffset;
	}

	public void SetBitOffset(int value)
	{
		bitOffset = value;
	}

	public long GetTotalIn()
	{
		return inflater.TotalIn;
	}

	public long GetTotalOut()
	{
		return inflater.TotalOut;
	}

	public override int Read()
	{
		if (ReadBlock(singleByte, 0, 1) == -1)
		{
			return -1;
		}
		return singleByte[0] & 0xFF;
	}

	/// <summary>
	/// Returns the number of bytes written at off, 0 when len is 0, or -1 at end of data; it loops
	/// only while no output has been produced yet.
	/// </summary>
	public int ReadBlock(byte[] b, int off, int len)
	{
		if (len == 0)
		{
			return 0;
		}
		inflater.ecss = b;
		inflater.ecst = off;
		inflater.OutputAvailable = len;
		while (inflater.OutputAvailable == len)
		{
			// Refills the input only after the inflater has used all of it; a -1 from the read
			// marks end of input, and no further reads happen.
			if (inflater.InputAvailable == 0 && !reachedEnd)
			{
				inflater.ecsp = 0;
				inflater.InputAvailable = ConversionHelper.ReadBlock(innerStream, buffer, 0, bufferSize);
				if (inflater.InputAvailable == -1)
				{
					inflater.InputAvailable = 0;
					reachedEnd = true;
				}
			}
			int num = isZlibMode ? inflater.InflateStep(bitOffset) : inflater.DeflateWithFlush(bitOffset);
			if (reachedEnd && num == -5)
			{
				return -1;
			}
			// Result codes 0 and 1 are the only ones accepted; any other code throws with the
			// inflater's message appended.
			if (num != 0 && num != 1)
			{
				throw new InflateException((isZlibMode ? StringTable.cgza(1247037584) : StringTable.cgza(1247139157)) + StringTable.cgza(1247466837) + inflater.Message);
			}
			if ((reachedEnd || num == 1) && inflater.OutputAvailable == len)
			{
				return -1;
			}
			if (inflater.OutputAvailable == len && num == 0)
			{
				continue;
			}
			// Example: len 10 with 6 bytes left unfilled returns 4, and the caller must call again
			// for the rest.
			return len - inflater.OutputAvailable;
		}
		return len - inflater.OutputAvailable;
	}

	/// <summary>
	/// Makes a single read of at most 512 bytes, so the result can be less than n, or -1 at the
	/// end.
	/// </summary>
	public long SkipBytes(long n)
	{
		int num = 512;
		if (n < num)
		{
			num = (int)n;
		}
		byte[] array = new byte[num];
		return ReadBlock(array, 0, array.Length);
	}

	public override void Close()
	{
		innerStream.Close();
	}
}
