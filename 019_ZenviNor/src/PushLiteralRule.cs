/// <summary>
/// Pushes the current context's literal as a NumericValue2; without a reader or context it does
/// nothing.
/// </summary>
internal sealed class PushLiteralRule : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null && reader.GetCurrentContext() != null)
		{
			reader.PushItem(new NumericValue2(reader.GetCurrentContext().GetLiteral()));
		}
	}
}
