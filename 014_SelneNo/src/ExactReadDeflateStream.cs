/*
 * Calls Read repeatedly until c bytes fill the buffer from offset b; if the data ends first, it
 * throws instead of returning a short count.
 */
using System;
using System.IO.Compression;

internal sealed partial class ExactReadDeflateStream : DeflateStream
{
	internal long ReadExactly(byte[] a, int b, long c)
	{
		int total = 0;
		while (total < c)
		{
			int read = base.Read(a, b + total, (int)c - total);
			if (read == 0)
			{
				break;
			}

			total += read;
		}

		if (total != c)
		{
			throw new Exception("Data cannot be read");
		}

		return c;
	}
}
