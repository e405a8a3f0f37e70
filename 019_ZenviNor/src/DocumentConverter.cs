/// <summary>
/// Converts text format settings into a render state.
/// </summary>
internal static class DocumentConverter
{
	/// <summary>
	/// Converts the specified text format.
	/// </summary>
	/// <param name="format">The text format.</param>
	/// <returns>Converted render state, or null when the format is null</returns>
	public static RenderState3 Convert(TextFormat3 format)
	{
		RenderState3 state = null;
		if (format != null)
		{
			state = new RenderState3((TextFlags)format.GetFlags());
			state.SetFrontMode((BrushStyle2)format.GetHorizontalAlignment());
			state.ReportUnsupported(format.GetLanguage(), (CultureOption)format.GetTrimming());
			state.SetHandle((TextFlags)format.GetFlags());
			state.SetStencilMode((PenStyle)format.GetDigitSubstitution());
			state.SetBackMode((BrushStyle2)format.GetVerticalAlignment());
			state.SetTopology((ClipRegion)format.GetHotkeyPrefix());
			state.SetScaleAndWeights(format.GetFirstTabOffset(), format.GetTabStops());
		}

		return state;
	}
}
