/// <summary>
/// Block transform that writes into a caller-supplied output array at an offset. Each transform
/// call returns an int, the final block has its own call, and input and output block sizes are
/// queried separately.
/// </summary>
internal interface IBlockTransform
{
    int GetInputBlockSize();

    int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);

    int GetOutputBlockSize();

    int TransformFinalBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
}
