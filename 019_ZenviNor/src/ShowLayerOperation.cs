/// <summary>
/// Calls cqqs(true) on the reader's current context and ignores a null reader.
/// </summary>
internal sealed class ShowLayerOperation : NamedReference
{
	internal override void Accept(DocumentReader3 A_1)
	{
		DocumentReader3 v = A_1;
		if (v == null)
		{
			return;
		}
		DocumentReader3 v2 = A_1;
		v2.GetCurrentContext().cqqs(true);
	}
}
