using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Represents indexed colors handler.
/// </summary>
internal sealed class IndexedModeHandler : ColorModeBase
{
	#region --- Constructor ---
	/// <summary>
	/// Adds nothing beyond fixing the mode to Indexed and passing 8.
	/// </summary>
	public IndexedModeHandler(ILayerLoader stream) : base(ColorModes.Indexed, 8, stream)
	{
	}
	#endregion
}
