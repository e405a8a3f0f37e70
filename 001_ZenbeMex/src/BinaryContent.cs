/// <summary>
/// Holds a byte array with an encoding identifier, EncodingDefaults.eykv unless one is given, and
/// serves the bytes either as a read-only stream or by writing them whole into a caller's stream.
/// </summary>
internal sealed class BinaryContent : IStreamConsumer, IStreamSource
{
	private readonly AlgorithmIdentifier2 encoding;

	private readonly byte[] data;

	public BinaryContent(byte[] data)
	{
		encoding = EncodingDefaults.eykv;
		this.data = data;
	}

	public BinaryContent(AlgorithmIdentifier2 encoding, byte[] data)
	{
		this.data = data;
		this.encoding = encoding;
	}

	public byte[] ToArray()
	{
		return ArrayComparer.bxfv(data);
	}

	public AlgorithmIdentifier2 GetEncoding()
	{
		return encoding;
	}

	public System.IO.Stream GetStream()
	{
		return new System.IO.MemoryStream(data, writable: false);
	}

	public void Consume(System.IO.Stream stream)
	{
		stream.Write(data, 0, data.Length);
	}
}
