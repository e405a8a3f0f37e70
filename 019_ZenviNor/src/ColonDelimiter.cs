/// <summary>
/// Token extractor that accepts only a StreamTokenParser source and hands itself to that parser's
/// ReadToken; it also tests bytes against the value 58 and builds KindSevenProvider tokens.
/// </summary>
internal sealed class ColonDelimiter : ExtractorBase
{
	private readonly byte colon = 58;

	public override bool TryExtract(IHasFlag source, out DataChunk3 token)
	{
		token = null;
		StreamTokenParser parser = source as StreamTokenParser;
		if (parser == null)
		{
			return false;
		}
		if (parser.ReadToken(this, out token))
		{
			return true;
		}
		return false;
	}

	internal bool IsDelimiter(byte value)
	{
		return value == colon;
	}

	internal DataChunk3 CreateToken(long position, byte[] data)
	{
		return new KindSevenProvider(position, data);
	}
}
