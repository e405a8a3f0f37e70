/// <summary>
/// Block cipher: initialized with a flag and parameters, it processes one block between buffers and
/// can reset.
/// </summary>
internal interface IBlockCipher
{
	string AlgorithmName();

	void Init(bool value, ByteArrayBase args);

	int GetBlockSize();

	bool IsPartialBlockSupported();

	int ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset);

	void Reset();
}
