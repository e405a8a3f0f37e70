/// <summary>
/// Decodes rows by switching between the base class's run decoding and a wrapped FaxRunDecoder.
/// ProcessRows passes the same state to both decoders. RunLoop reads header flags and then a
/// one-bit field that picks the mode for the following lines. When the state is set, it takes a
/// fresh reference line, which is dropped if TryAlignPosition succeeds.
/// </summary>
internal sealed class CcittFax3TwoDimCodec : CcittRunDecoder
{
	private readonly FaxRunDecoder faxDecoder;
	private bool runMode;
	private int[] referenceLine;
	public CcittFax3TwoDimCodec(int width, TiffStripReader reader, IBitState state, SelneNo.LoadOptions options, SelneNo.Rectangle bounds)
		: base(width, reader, state, options, bounds)
	{
		faxDecoder = new FaxRunDecoder(state, width, reader, options);
	}

	public override void ProcessRows(IBitState state)
	{
		base.ProcessRows(state);
		faxDecoder.ProcessRows(state);
	}

	protected sealed override void RunLoop()
	{
		IBitState bitState = cxmi();
		while (bitState.IsReady())
		{
			if (bitState.IsSet())
			{
				referenceLine = bitState.GetValues();
				bitState.Start();
				if (TryAlignPosition())
				{
					referenceLine = null;
				}
			}
			if (bitState.IsEnabled())
			{
				StatusResult status = RegionLoaderBase.ReadHeaderFlags(cxlv);
				if (!status.ahdu)
				{
					// A failed header read or a nonzero owner on the mode field passes the value
					// to cxml and restarts the loop, so the mode is not changed.
					cxml(status.ahdv);
					continue;
				}
				RecoveryInfo field = cxlv.ReadBits(1, true);
				if (field.Owner != 0)
				{
					cxml(field.Message);
					continue;
				}
				// A nonzero bit selects DecodeRuns. A zero bit hands faxDecoder the current
				// reference line, which may be null after a successful TryAlignPosition, before
				// DecodeLine runs.
				runMode = field.Position != 0;
				cxlv.cmpp(1);
				if (!runMode)
				{
					faxDecoder.SetReferenceLine(referenceLine);
				}
			}
			if (runMode)
			{
				DecodeRuns();
			}
			else
			{
				faxDecoder.DecodeLine();
			}
		}
	}
}
