/*
 * Compares the first half plus one of a stream's bytes with the expected header bytes from the
 * same StreamSource. A mismatch is recorded in the result, and the checked bytes are returned as
 * ints.
 */
namespace Aspose.Cells.GridDesktop;

internal sealed class HeaderVerifier
{
	private StreamSource source;

	internal HeaderVerifier(StreamSource source)
	{
		this.source = source;
	}

	internal int[] VerifyHeader(uint first, uint second, VerificationResult result)
	{
		int[] values = new int[source.GetStream().Length];
		values[0] = (int)(first + second);
		if (source.GetStream().Length > 0)
		{
			if (source.GetStream().CanRead)
			{
				// A 10-byte stream gives count 6, so bytes 0 to 5 are compared; a mismatch sets
				// ErrorCode 150, but the loop keeps going.
				int count = (int)source.GetStream().Length / 2 + 1;
				byte[] bytes = source.GetStream().ToArray();
				for (int i = 0; i < count; i++)
				{
					if (bytes[i] != (byte)source.GetHeader().GetBytes()[i])
					{
						result.ErrorCode = 150;
					}
					values[i] = bytes[i];
				}
				// IsPending is cleared only when the stream is non-empty and readable.
				result.IsPending = false;
			}
		}
		return values;
	}

	internal StreamSource GetSource()
	{
		return source;
	}

	internal void SetSource(StreamSource source)
	{
		this.source = source;
	}
}
