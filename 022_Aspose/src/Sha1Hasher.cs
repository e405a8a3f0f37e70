internal sealed partial class Sha1Hasher
{
	private byte[] wordBuffer;
	private int wordBufferOffset;
	private long byteCount;
	private uint h1;
	private uint h2;
	private uint h3;
	private uint h4;
	private uint h5;
	private int wordOffset;
	/// <summary>
	/// Eighty words, the size of a SHA-1 message schedule for one block.
	/// </summary>
	private uint[] words = new uint[80];

	public Sha1Hasher()
	{
		// A four-byte buffer collects one 32-bit word; it is created before Reset runs.
		wordBuffer = new byte[4];
		Reset();
	}

	public Sha1Hasher(Sha1Hasher other)
	{
		this.CopyFrom(other);
	}
}
