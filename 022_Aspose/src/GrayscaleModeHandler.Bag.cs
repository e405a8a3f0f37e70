// Grayscale colors, from 0=black to 255=white.
internal sealed class GrayscaleModeHandler : ChannelLoaderBase
{
	#region Constructors

	/// <summary>
	/// Passes the Grayscale mode and 8 to the base and adds nothing else.
	/// </summary>
	public GrayscaleModeHandler(ICompressionHandler stream) : base(Aspose.PSD.FileFormats.Psd.ColorModes.Grayscale, 8, stream)
	{
	}
	#endregion
}
