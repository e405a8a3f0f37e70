/// <summary>
/// Pairs a record with an optional byte codec. convertData returns the decoded bytes, or the input
/// unchanged when there is no codec or Decode returns null.
/// </summary>
internal sealed class TransformedSource
{
	public TransformedSource(ProfileRecord record)
		: this(record, null)
	{
	}

	public TransformedSource(ProfileRecord record, IByteCodec converter)
	{
		mRels = record;
		mConverter = converter;
	}

	public Binding GetPartStream()
	{
		return mRels.GetFirstItem();
	}

	private byte[] convertData(byte[] data)
	{
		return mConverter?.Decode(data) ?? data;
	}

	private readonly ProfileRecord mRels;
	private readonly IByteCodec mConverter;
}
