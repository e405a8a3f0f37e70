/// <summary>
/// Codec that encodes byte arrays and reports its block size and position.
/// </summary>
internal interface IByteCodec
{
	byte[] Encode(byte[] data);

	int GetBlockSize();

	long GetPosition();
}
