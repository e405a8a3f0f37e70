/// <summary>
/// Exposes one node range two ways: reading evaluates text built from the range, and writing
/// targets the range itself.
/// </summary>
internal sealed class DocumentSourceAdapter : IReaderPair
{
	private readonly NodeRange range;

	internal DocumentSourceAdapter(NodeRange range)
	{
		this.range = range;
	}

	FieldResult IReaderPair.GetReader()
	{
		return new NamedFieldEvaluator(RangeTextBuilder.Build(range, true));
	}

	NodeRange IReaderPair.GetWriter()
	{
		return range;
	}
}
