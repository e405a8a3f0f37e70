/*
 * Fills the whole buffer from the stream in one read, with no length prefix, and reports success
 * with the number of bytes read.
 */
using ZenviNor;

internal sealed class SingleBlockReader : LzwDecoder
{
	public SingleBlockReader(StreamContainer stream, int codeSize) : base(stream, codeSize, BlockFlags.NoSubBlocks, 0)
	{
	}

	protected override BitResult ReadDataBlock()
	{
		int count = this.GetStream().Read(this.GetBuffer(), 0, this.GetBuffer().Length);
		return new BitResult
		{
			bpwy = true,
			bpwz = count
		};
	}
}
