/// <summary>
/// Fills a fixed-size byte array in order, either from a BinaryReader or by appending whole arrays,
/// with one write cursor shared by both paths. Each fill throws an EmfException when the array is
/// already full or the request would overrun it, and returns true once the cursor reaches the array
/// length.
/// </summary>
internal sealed class ByteBuffer6
{

	private readonly byte[] array;

	private int index;

	public ByteBuffer6(int size)
	{

		this.array = new byte[size];

		this.index = 0;

	}

	public byte[] GetBuffer()
	{
		return this.array;
	}

	public bool IsFull()
	{
		return this.index == this.array.Length;
	}

	public bool ReadFrom(int count, System.IO.BinaryReader reader)
	{

		if (index >= array.Length)

		{

			throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939354));

		}

		if (index + count > array.Length)

		{

			throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939390));

		}

		int read = reader.Read(array, index, count);

		// The cursor advances by the bytes actually read, which can be fewer than count, so a
		// short read returns false and leaves room for further calls.
		index += read;

		return index == array.Length;

	}

	public bool Append(byte[] data)
	{

		if (data == null)

		{

			throw new System.ArgumentException(StringDecoder.DecodeString(312939275));

		}

		int length = data.Length;
		if (index >= array.Length)

		{

			throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939305));

		}

		if (index + length > array.Length)

		{

			throw new SelneNo.CoreExceptions.ImageFormats.EmfException(StringDecoder.DecodeString(312939390));

		}

		System.Array.Copy(data, 0, array, index, data.Length);

		index += length;

		return index == array.Length;

	}
}
