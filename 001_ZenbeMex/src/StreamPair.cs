/// <summary>
/// Pairs a StreamIndexReader with a StreamTarget, both fixed at construction.
/// </summary>
internal sealed class StreamPair
{
	private readonly StreamIndexReader indexReader;

	private readonly StreamTarget target;

	internal StreamPair(StreamIndexReader pd, StreamTarget field)
	{
		indexReader = pd;
		target = field;
	}
}
