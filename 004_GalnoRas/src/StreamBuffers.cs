/// <summary>
/// Wraps a block cipher with a one-block buffer, a two-block overflow buffer, two buffers sized
/// from the new sink's position, and a SIC-mode cipher over the same block cipher. For example, a
/// 16-byte block yields buffers of 16 and 32 bytes.
/// </summary>
internal sealed class StreamBuffers : IStreamBuffer2
{
	private SicModeCipher cipher;

	private bool finished;

	private int blockSize;

	private IByteSink sink;

	private byte[] primaryBuffer;

	private byte[] secondaryBuffer;

	private byte[] blockBuffer;

	private int blockPosition;

	private byte[] overflowBuffer;

	private int overflowPosition;

	public StreamBuffers(ICipher blockCipher)
	{
		blockSize = blockCipher.BlockSize();
		sink = new BlockByteSink(blockCipher);
		blockBuffer = new byte[blockSize];
		overflowBuffer = new byte[blockSize * 2];
		secondaryBuffer = new byte[sink.Position()];
		primaryBuffer = new byte[sink.Position()];
		cipher = new SicModeCipher(blockCipher);
	}
}
