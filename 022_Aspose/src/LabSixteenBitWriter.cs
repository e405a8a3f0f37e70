using Aspose.PSD.FileFormats.Psd;

internal sealed class LabSixteenBitWriter : ColorModeBase
{
	/// <summary>
	/// Colour mode is always Lab at 16 bits; only the loader varies.
	/// </summary>
	public LabSixteenBitWriter(ILayerLoader imageOptions) : base(ColorModes.Lab, 16, imageOptions)
	{
	}
}
