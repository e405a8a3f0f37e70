/// <summary>
/// Reads up to one full buffer from the stream and returns the byte count as bfsf.
/// </summary>
internal sealed class StreamReadOperation : SyncStreamBitReader
{
	protected override DecodeResult ReadNextBlock()
	{
		return new DecodeResult
		{
			bfse = true,
			bfsf = GetStream().Read(GetBuffer(), 0, GetBuffer().Length)
		};
	}
}
