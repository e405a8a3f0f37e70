/// <summary>
/// Byte transform set up through Set with a direction flag and cipher parameters; it processes
/// single bytes or ranges and can be reset.
/// </summary>
internal interface IDataBlock
{
	string Text();

	void Set(bool forEncryption, ICipherParameters parameters);

	byte Transform(byte input);

	void Transform(byte[] input, int inputOffset, int length, byte[] output, int outputOffset);

	void Reset();
}
