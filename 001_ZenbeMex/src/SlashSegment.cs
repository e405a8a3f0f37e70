/// <summary>
/// A value of kind Slash that holds the '/' character and appends exactly that one character when
/// written to a builder.
/// </summary>
internal sealed class SlashSegment : Value2
{
	internal SlashSegment()
		: base(ValueKind4.Slash, (object)'/')
	{
	}

	internal override void WriteTo(System.Text.StringBuilder builder)
	{
		builder.Append('/');
	}
}
