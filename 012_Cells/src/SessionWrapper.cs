/// <summary>
/// Adapts an IBlockProcessor to ICipherTransform. Apply forwards initialisation, Offset and Count
/// report block size and overhead, and Transform runs the input slice through ProcessBlock,
/// ProcessItem and GetBlockBytes in turn.
/// </summary>
internal sealed class SessionWrapper : ICipherTransform
{
	public SessionWrapper(IBlockProcessor processor)
	{
		this.processor = processor;
	}

	public string Label
	{
		get
		{
			return StringPool.Lookup(-188291616);
		}
	}

	public void Apply(bool forEncryption, CipherParameters parameters)
	{
		this.processor.Initialize(forEncryption, parameters);
	}

	public int Offset()
	{
		return this.processor.GetBlockSize();
	}

	public int Count()
	{
		return this.processor.GetOverhead();
	}

	public byte[] Transform(byte[] input, int offset, int length)
	{
		return this.processor.GetBlockBytes(this.processor.ProcessItem(this.processor.ProcessBlock(input, offset, length)));
	}

	private readonly IBlockProcessor processor;
}
