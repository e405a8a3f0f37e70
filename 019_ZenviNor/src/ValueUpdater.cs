/// <summary>
/// Pushes the current context's cqqd value onto the reader as a DoubleValue, skipping a null reader
/// or context.
/// </summary>
internal sealed class ValueUpdater : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null && reader.GetCurrentContext() != null)
		{
			reader.PushItem(new DoubleValue(reader.GetCurrentContext().cqqd()));
		}
	}
}
