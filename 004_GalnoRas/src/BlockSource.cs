/// <summary>
/// Initialized from a binary payload, it exposes a cipher byte stream and fills a buffer slice with
/// key-stream bytes, returning an int.
/// </summary>
internal interface BlockSource
{
	void Initialize(BinaryPayloadBase stream);

	IByteStream GetCipher();

	int FillKeyStream(byte[] buffer, int offset, int count);
}
