/// <summary>
/// Visiting this reference marks a non-null reader as finished.
/// </summary>
internal sealed class VisibilitySetter : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
		if (reader != null)
		{
			reader.SetIsFinished(true);
		}
	}
}
