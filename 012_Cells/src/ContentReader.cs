using System.IO;

internal sealed class ContentReader
{
	internal AlgorithmIdentifier4 Source;

	public ContentReader(AlgorithmIdentifier4 oriStr)
	{
		Source = oriStr;
	}

	/// <summary>
	///   Returns the decoded data bytes.</summary>
	/// <remarks>  Returns the decoded data bytes.  </remarks>
	/// <returns>Return the bytes.</returns>
	public byte[] ReadContent()
	{
		byte[] result = null;
		InflaterStream iDStream = new InflaterStream(((BlobValue)AlgorithmEntry.FromObject(Source.oyw()).GetValue().oyw()).wla());
		try
		{
			result = StreamConvert.ReadAllBytes(iDStream);
		}
		catch (IOException ex2)
		{
			throw new PackageException(StringPool.Lookup(-188285627), ex2);
		}
		finally
		{
			// The inflater stream is released whether or not reading succeeded.
			StreamUtil.CloseStream(iDStream);
		}
		return result;
	}

	/// <summary>
	///   Returns the decoded data bytes.</summary>
	/// <param name="size"></param>
	/// <remarks>  Returns the decoded data bytes.  </remarks>
	/// <returns>Return the bytes.</returns>
	public byte[] ReadContentLimit(int size)
	{
		byte[] result = null;
		// The blob's bytes are wrapped read-only; like ReadContent this stream is released
		// here.
		InflaterStream iDStream = new InflaterStream(new MemoryStream(((BlobValue)AlgorithmEntry.FromObject(Source.oyw()).GetValue().oyw()).bjvb(), writable: false));
		try
		{
			// Reads at most size decompressed bytes rather than the whole content.
			result = StreamConvert.ReadBytes(iDStream, size);
		}
		catch (IOException ex2)
		{
			throw new PackageException(StringPool.Lookup(-188285627), ex2);
		}
		finally
		{
			// The inflater stream is released whether or not reading succeeded.
			StreamUtil.CloseStream(iDStream);
		}
		return result;
	}

	public AlgorithmIdentifier4 GetSource()
	{
		return Source;
	}

	public byte[] GetRawBytes()
	{
		return Source.arxd();
	}
}
