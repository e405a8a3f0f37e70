/// <summary>
/// Adapts an IBufferCodec to StreamTransform by forwarding the block size, both transform calls and
/// disposal to it. It always reports itself ready, and disposing it disposes the codec it was
/// given.
/// </summary>
internal sealed class ForwardingEngine : StreamTransform
{
	private readonly IBufferCodec codec;

	public ForwardingEngine(IBufferCodec codec)
	{
		this.codec = codec;
	}

	public override void Dispose()
	{
		codec.Dispose();
	}

	public override bool IsReady
	{
		get
		{
			return true;
		}
	}

	public override int BlockSize
	{
		get
		{
			return codec.BlockSize;
		}
	}

	public override int Transform(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset)
	{
		return codec.Transform(input, inputOffset, inputCount, output, outputOffset);
	}

	public override byte[] TransformBlock(byte[] input, int inputOffset, int inputCount)
	{
		return codec.TransformBlock(input, inputOffset, inputCount);
	}
}
