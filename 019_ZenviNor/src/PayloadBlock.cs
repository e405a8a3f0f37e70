/// <summary>
/// Carries a raw data block together with its source family and an error flag; the element kind it
/// reports is always ACDB_UPDATE_GRAPH.
/// </summary>
internal sealed class PayloadBlock : ElementFactory2
{
	private bool ignoreErrors;
	private FamilyKind payloadSource;
	internal PayloadBlock(long blockPosition, byte[] data, FamilyKind block, bool isEmpty = false)
		: base(blockPosition, data)
	{
		SetPayloadSource(block);
		// The optional isEmpty argument, false by default, becomes the ignoreErrors flag.
		SetIgnoreErrors(isEmpty);
	}
	internal bool GetIgnoreErrors()
	{
		return ignoreErrors;
	}
	private void SetIgnoreErrors(bool value)
	{
		ignoreErrors = value;
	}
	[System.Runtime.CompilerServices.SpecialName]
	internal override BlockKind CreateElement()
	{
		return BlockKind.ACDB_UPDATE_GRAPH;
	}
	internal FamilyKind GetPayloadSource()
	{
		return payloadSource;
	}
	private void SetPayloadSource(FamilyKind value)
	{
		payloadSource = value;
	}
}
