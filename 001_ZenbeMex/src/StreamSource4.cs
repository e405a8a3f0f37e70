/*
 * Exposes a RawSource either as a new fqq stream on each call or parsed into a ByteArraySource.
 */
using System.IO;

internal sealed class StreamSource4 : IStreamSource2, IArchiveHolder
{
	private readonly RawSource source;

	internal StreamSource4(RawSource source)
	{
		this.source = source;
	}

	public Stream OpenStream()
	{
		return new fqq(source);
	}

	public AsnObject Archive()
	{
		try
		{
			// An IOException from parsing is rethrown as sph, with a table prefix, its message,
			// and the original kept as the inner exception.
			return ParseStream(source);
		}
		catch (IOException ex)
		{
			throw new sph(StringTable2.Lookup(-2077907138) + ex.Message, ex);
		}
	}

	internal static ByteArraySource ParseStream(RawSource source)
	{
		return new ByteArraySource(Guard.faxw(new fqq(source)));
	}
}
