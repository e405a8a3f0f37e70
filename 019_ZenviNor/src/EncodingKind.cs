/// <summary>
/// Element source that reports NodeKind6.Encoding as its element kind.
/// </summary>
internal sealed class EncodingKind : ElementSource2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override NodeKind6 GetElement()
	{
		return NodeKind6.Encoding;
	}
}
