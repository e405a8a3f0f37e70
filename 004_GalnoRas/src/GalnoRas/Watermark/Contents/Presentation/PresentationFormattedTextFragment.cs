using GalnoRas.Watermark.Search;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Aspose.Slides;

namespace GalnoRas.Watermark.Contents.Presentation
{
	/// <summary>
	/// Represents the formatted text fragment.
	/// </summary>
	[ComVisible(false)]
	public class PresentationFormattedTextFragment : FormattedTextFragment, IPresentationHyperlinkContainer
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IPortionFormatEffectiveData portionFormatEffectiveData;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly GalnoRas.Watermark.Watermarks.Color backgroundColor;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly GalnoRas.Watermark.Watermarks.Font font;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IPortion portion;
		/// <summary>
		/// Gets fragment text.
		/// </summary>
		public override string Text => GetPortion().Text;
		/// <summary>
		/// Gets text font information (name, size, formatting).
		/// </summary>
		public override GalnoRas.Watermark.Watermarks.Font Font => font;
		/// <summary>
		/// Gets fragment text foreground color.
		/// </summary>
		public override GalnoRas.Watermark.Watermarks.Color ForegroundColor
		{
			// Only a solid fill yields a colour. Gradient, pattern, picture or no fill all give
			// Color.Empty.
			get
			{
				if (portionFormatEffectiveData.FillFormat.FillType == FillType.Solid)
				{
					return ColorConverter.ToWatermarkColor(portionFormatEffectiveData.FillFormat.SolidFillColor);
				}
				return GalnoRas.Watermark.Watermarks.Color.Empty;
			}
		}
		/// <summary>
		/// Gets fragment text background color.
		/// </summary>
		public override GalnoRas.Watermark.Watermarks.Color BackgroundColor => backgroundColor;
		/// <summary>
		/// Gets the hyperlink from a portion of text within a text frame.
		/// </summary>
		/// <param name="actionType">Type of action url is assigned to.</param>
		/// <returns>Text hyperlink.</returns>
		public string GetHyperlink(PresentationHyperlinkActionType actionType)
		{
			return HyperlinkHelper.GetHyperlinkUrl(GetPortion().PortionFormat, actionType);
		}
		/// <summary>
		/// Sets the hyperlink for a portion of text within a text frame.
		/// </summary>
		/// <param name="actionType">Type of action url is assigned to.</param>
		/// <param name="url">Hyperlink URL.</param>
		public void SetHyperlink(PresentationHyperlinkActionType actionType, string url)
		{
			// Writes to the live portion, so the change is saved with the presentation.
			HyperlinkHelper.SetHyperlinkChecked(GetPortion().PortionFormat, url, actionType);
		}

		internal IPortion GetPortion()
		{
			return portion;
		}

		private void SetPortion(IPortion value)
		{
			portion = value;
		}

		/// <summary>
		/// The effective formatting is captured once here. Font and colours reflect the portion as
		/// it was when the fragment was built, while Text is read live each time. Any underline or
		/// strikethrough type other than None counts as set.
		/// </summary>
		internal PresentationFormattedTextFragment(IPortion portion, System.Drawing.Color backgroundColor)
		{
			SetPortion(portion);
			this.backgroundColor = ColorConverter.ToWatermarkColor(backgroundColor);
			portionFormatEffectiveData = portion.PortionFormat.GetEffective();
			font = FontHelper.CreateFont(portionFormatEffectiveData.LatinFont.FontName, portionFormatEffectiveData.FontHeight, portionFormatEffectiveData.FontBold, portionFormatEffectiveData.FontItalic, portionFormatEffectiveData.FontUnderline != TextUnderlineType.None, portionFormatEffectiveData.StrikethroughType != TextStrikethroughType.None);
		}
	}
}
