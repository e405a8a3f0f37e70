/// <summary>
/// Accept is empty, so visiting a reference of this kind has no effect.
/// </summary>
internal sealed class NullProcessor : NamedReference
{
	internal override void Accept(DocumentReader3 reader)
	{
	}
}
