/// <summary>
/// Reads a short code from the context and maps 23, 31 and 32 to a LengthValue with a second
/// argument of 2, 14 or 15; any other code throws the error built by ErrorFactory.CreateShortError.
/// </summary>
internal abstract class ValueCodeReader : BaseFontResolver
{
	public override ValueBase CreateExpression(Context2 context, ParseContext parseContext)
	{
		short code = context.__n80708e398471d57e748d29e4();
		switch (code)
		{
		case 23:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 2);
		case 31:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 14);
		case 32:
			return new LengthValue(context.__nad2d6755538321981e5f2af1(), 15);
		default:
			throw ErrorFactory.CreateShortError(context.__n80708e398471d57e748d29e4());
		}
	}
}
