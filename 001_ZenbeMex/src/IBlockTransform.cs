/// <summary>
/// Turns byte ranges into an output buffer block by block, with a separate final-block call and
/// queries for input and output block sizes.
/// </summary>
internal interface IBlockTransform
{
	int InputBlockSize();

	int TransformBlock(byte[] rawData, int offset, int length, byte[] output, int outputOffset);

	int OutputBlockSize();

	int TransformFinalBlock(byte[] rawData, int offset, int length, byte[] output, int outputOffset);
}
