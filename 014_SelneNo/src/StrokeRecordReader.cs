/*
 * Drives a fax run decoder over a frame, one line per loop pass. The reference line starts as
 * {width, 0} and is reset to that after AssignFrame. When the frame is set, its values become the
 * reference line, unless TryAlignPosition succeeds, in which case {width, 0} is used again.
 */
using SelneNo;

internal sealed class StrokeRecordReader : RegionLoaderBase
{
	private readonly FaxRunDecoder decoder;
	private readonly int width;

	public StrokeRecordReader(int width, TiffStripReader reader, IBitState state, LoadOptions options, Rectangle bounds)
		: base(reader, state, options, bounds)
	{
		decoder = new FaxRunDecoder(state, width, reader, options);
		decoder.SetReferenceLine(new int[] { width, 0 });
		this.width = width;
	}

	public override void AssignFrame(IBitState frame)
	{
		base.AssignFrame(frame);
		decoder.AssignFrame(frame);
		decoder.SetReferenceLine(new int[] { width, 0 });
	}

	protected override void ProcessRegion()
	{
		while (GetFrame().IsReady())
		{
			if (GetFrame().IsSet())
			{
				int[] referenceLine = GetFrame().GetValues();
				GetFrame().Start();
				if (TryAlignPosition())
				{
					referenceLine = new int[] { width, 0 };
				}
				decoder.SetReferenceLine(referenceLine);
			}
			decoder.DecodeLine();
		}
	}
}
