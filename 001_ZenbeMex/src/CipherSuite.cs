/// <summary>
/// Holds the block cipher, salt, segment size and nonce prefix used to build segment writers.
/// CreateWriter sizes an array by cipher.bpvm() and runs WriteChunk(false, array, 0) on a fresh
/// chunk writer moved to index CipherFlags.dbcc. It then writes, in this order, the salt, the
/// segment size, CipherFlags.dbce as a short and that array to a writer stream over the cipher, and
/// hands everything to SegmentWriter. CreateChunkWriter starts each chunk writer at index 0 with
/// segmentSize as its total length. The Get...Copy methods pass the arrays through ByteUtil.bxfv,
/// while GetSalt and GetNoncePrefix return the stored arrays.
/// </summary>
internal sealed class CipherSuite
{
	private readonly BlockCipher cipher;

	private readonly byte[] salt;

	private readonly int segmentSize;

	private readonly byte[] noncePrefix;

	public CipherSuite(BlockCipher cipher, byte[] salt, int segmentSize, byte[] noncePrefix)
	{
		this.cipher = cipher;
		this.salt = salt;
		this.segmentSize = segmentSize;
		this.noncePrefix = noncePrefix;
	}

	public SegmentWriter CreateWriter(RecordKind5 kind, byte[][] associatedData)
	{
		byte[] array = new byte[cipher.bpvm()];
		ChunkWriter3 chunkWriter = CreateChunkWriter();
		chunkWriter.SetChunkIndex(CipherFlags.dbcc);
		chunkWriter.WriteChunk(false, array, 0);
		ByteWriter3 writer = ByteWriter2.GetWriterStream(cipher);
		ByteWriter2.WriteBytes(salt, writer);
		ByteWriter2.WriteInt(segmentSize, writer);
		ByteWriter2.WriteShort((short)CipherFlags.dbce, writer);
		ByteWriter2.WriteBytes(array, writer);
		return new SegmentWriter(this, kind, writer, array, associatedData);
	}

	public byte[] GetSaltCopy()
	{
		return ByteUtil.bxfv(salt);
	}

	public byte[] GetNoncePrefixCopy()
	{
		return ByteUtil.bxfv(noncePrefix);
	}

	public BlockCipher GetCipher()
	{
		return cipher;
	}

	public int GetSegmentSize()
	{
		return segmentSize;
	}

	internal ChunkWriter3 CreateChunkWriter()
	{
		ChunkWriter3 chunkWriter = new ChunkWriter3(salt, noncePrefix, ByteWriter2.GetWriterStream(cipher));
		chunkWriter.SetTotalLength(segmentSize);
		chunkWriter.SetChunkIndex(0);
		return chunkWriter;
	}

	public byte[] GetSalt()
	{
		return salt;
	}

	public byte[] GetNoncePrefix()
	{
		return noncePrefix;
	}
}
