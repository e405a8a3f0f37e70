/*
 * Drives run decoding over a frame. It restarts and realigns at each set frame and, when recovery
 * is enabled, checks the header flags before decoding.
 */
using SelneNo;

/// <summary>
/// Decodes the runs of an image region.
/// </summary>
internal sealed class ImageRegionLoader : CcittRunDecoder
{
	public ImageRegionLoader(int stripIndex, TiffStripReader reader, IBitState state, LoadOptions loadOptions, Rectangle bounds)
		: base(stripIndex, reader, state, loadOptions, bounds)
	{
	}

	protected override void ProcessRegion()
	{
		IBitState frame = GetFrame();
		bool isRecoveryApplied = GetIsRecoveryApplied();
		bool isRecoveryEnabled = GetIsRecoveryEnabled();
		while (frame.IsReady())
		{
			if (frame.IsSet())
			{
				frame.Start();
				TryAlignPosition();
			}

			if (isRecoveryEnabled && frame.IsEnabled() && !isRecoveryApplied)
			{
				var headerFlags = RegionLoaderBase.ReadHeaderFlags(Context);
				// Invalid flags pass the error message to ApplyRecovery and skip decoding; the
				// loop then tries again while the frame is ready.
				if (!headerFlags.IsValid)
				{
					ApplyRecovery(headerFlags.ErrorMessage);
					continue;
				}
			}

			DecodeRuns();
		}
	}
}
