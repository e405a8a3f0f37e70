/*
 * Fills buffers with zero bytes and counts trailing zero bytes, while Write ignores its provider.
 */
using System.Web;
using Aspose.Cells.GridDesktop;

internal sealed class ZeroPaddingPolicy : IStringWriter
{
	public string ReadText()
	{
		return StringPool.Lookup(-188373598);
	}

	public void Write(RandomSource3 provider)
	{
	}

	public int WriteBytes(byte[] buffer, int offset)
	{
		// A buffer of length 10 with offset 3 has bytes 3 to 9 zeroed and returns 7.
		int len = buffer.Length - offset;
		for (; offset < buffer.Length; offset++)
		{
			buffer[offset] = 0;
			continue;
		}

		return len;
	}

	public int ReadBytes(byte[] data)
	{
		// {1,2,0,0} gives 2, and an all-zero array gives its length.
		int i = data.Length;
		for (; i > 0; i--)
		{
			if (data[i - 1] != 0)
				break;
			continue;
		}

		return data.Length - i;
	}
}
