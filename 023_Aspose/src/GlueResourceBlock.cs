/// <summary>
/// Block preset with (short)1 and BlockFlags.GlueResource32; other constructor arguments pass
/// through unchanged.
/// </summary>
internal sealed class GlueResourceBlock : Block
{
	public GlueResourceBlock(IFlushable data, int header, int totalLength, ColorPalette3 start, int sourcePathCount)
		: base(data, header, (short)1, BlockFlags.GlueResource32, totalLength, start, sourcePathCount)
	{
	}
}
