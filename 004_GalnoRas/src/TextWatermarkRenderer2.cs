/*
 * Draws a text watermark onto an image part. ApplyTo casts the general watermark and part, then
 * hands off to the base RenderTiled. DrawWatermark builds a layout, rotates the graphics around
 * the layout box and fills an optional background. It registers an extra font folder if one is
 * given, recomputes the font size for non-default sizing and centers the text in the box. It then
 * shifts for alignment, draws, and records a result with the drawn position and size.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.Brushes;
using GalnoRas.Watermark.Watermarks.Results;
using TextWatermark = GalnoRas.Watermark.Watermarks.TextWatermark;
using Watermark = GalnoRas.Watermark.Watermark;

internal sealed class TextWatermarkRenderer2 : WatermarkRenderer, IWatermarkApplier2<TextWatermark, ImageContentPart>, IWatermarkApplierBase
{
	public void ApplyTo(Watermark watermark, GalnoRas.Watermark.Contents.ContentPart part, SettingsCollection settings)
	{
		// The casts throw if the watermark or part is of another type.
		ApplyTo((TextWatermark)watermark, (ImageContentPart)part, settings);
	}

	public void ApplyTo(TextWatermark watermark, ImageContentPart part, SettingsCollection settings)
	{
		this.RenderTiled(watermark, part, settings);
	}

	protected override void DrawWatermark(Watermark watermark, ImageContentPart part)
	{
		TextWatermark textWatermark = (TextWatermark)watermark;
		SelneNo.Graphics graphics = new SelneNo.Graphics(part.GetImage());
		graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
		WatermarkBase2 layout = textWatermark.BuildResult(new WatermarkPlacement(part));
		SelneNo.Graphics g = graphics;
		float rotateAngle = (float)textWatermark.RotateAngle;
		float x = (float)layout.GetLocation().GetX();
		float y = (float)layout.GetLocation().GetY();
		DoublePoint bounds = layout.GetBoundsSize();
		// Throughout this method the Y component of a size is used as the width and X as the
		// height, for both the bounds and the text size.
		float width = (float)bounds.GetY();
		bounds = layout.GetBoundsSize();
		WatermarkRenderer.ApplyRotation(g, rotateAngle, x, y, width, (float)bounds.GetX());
		// A background rectangle covering the layout box is filled only when the color is not
		// Empty.
		if (!textWatermark.BackgroundColor.Equals(GalnoRas.Watermark.Watermarks.Color.Empty))
		{
			using (SolidBrush brush = new SolidBrush(ColorConverter.ToImagingColor(textWatermark.GetBackgroundColorWithOpacity())))
			{
				graphics.FillRectangle(brush, (float)layout.GetLocation().GetX(), (float)layout.GetLocation().GetY(), (float)layout.GetBoundsSize().GetY(), (float)layout.GetBoundsSize().GetX());
			}
		}
		float fontSize = textWatermark.Font.Size;
		DoublePoint textSize = layout.GetTextSize();
		if (!string.IsNullOrWhiteSpace(textWatermark.Font.FolderPath))
		{
			// The watermark's own font folder is added to the default folders, and the fonts are
			// reloaded before the text is measured and drawn.
			FontSettings.SetFontsFolders(new List<string>(FontSettings.GetDefaultFontsFolders())
			{
				textWatermark.Font.FolderPath
			}.ToArray(), true);
			FontSettings.UpdateFonts();
		}
		if (textWatermark.SizingType != GalnoRas.Watermark.Watermarks.SizingType.Default)
		{
			// For non-default sizing, the layout's scale factor becomes the font size in points
			// and the text is measured again with padding.
			fontSize = ((TextWatermarkMetrics)layout).GetScaleFactor();
			textSize = TextWatermarkMetrics.MeasureText(textWatermark.Text, textWatermark.Font.FamilyName, fontSize, textWatermark.Font.Style, textWatermark.Padding);
		}
		float left;
		if (layout.GetBoundsSize().GetY() > textSize.GetY())
		{
			// For example, box x 10, box width 200 and text width 120 give left = 10 + 40 = 50. A
			// box no wider than the text starts at its left edge.
			left = (float)(layout.GetLocation().GetX() + (layout.GetBoundsSize().GetY() - textSize.GetY()) / 2.0);
		}
		else
		{
			left = (float)layout.GetLocation().GetX();
		}
		float top;
		if (layout.GetBoundsSize().GetX() > textSize.GetX())
		{
			top = (float)(layout.GetLocation().GetY() + (layout.GetBoundsSize().GetX() - textSize.GetX()) / 2.0);
		}
		else
		{
			top = (float)layout.GetLocation().GetY();
		}
		using (StringFormat format = new StringFormat())
		{
			if (textWatermark.TextAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Right)
			{
				format.Alignment = StringAlignment.Far;
				// With Far alignment the anchor moves right by the text width so the text ends
				// where a left-aligned run would. Center moves by half.
				left += (float)textSize.GetY();
			}
			if (textWatermark.TextAlignment == GalnoRas.Watermark.Watermarks.TextAlignment.Center)
			{
				format.Alignment = StringAlignment.Center;
				left += (float)textSize.GetY() / 2f;
			}
			using (SolidBrush textBrush = new SolidBrush())
			{
				textBrush.Color = ColorConverter.ToImagingColor(textWatermark.GetForegroundColorWithOpacity());
				// The point size is converted to pixels and the font is created in pixel units to
				// match.
				Font font = new Font(textWatermark.Font.FamilyName, (float)UnitConverter6.PointsToPixels(fontSize), textWatermark.Font.Style, GraphicsUnit.Pixel);
				graphics.DrawString(textWatermark.Text, font, textBrush, left + (float)textWatermark.Padding.Left, top + (float)textWatermark.Padding.Top, format);
			}
		}
		// The recorded position includes the padding offset, and the size is given as the text
		// width and height.
		textWatermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(textWatermark, part.GetPageLimit(), WatermarkAlignment.Absolute, left + (float)textWatermark.Padding.Left, top + (float)textWatermark.Padding.Top, textSize.GetY(), textSize.GetX(), WatermarkPosition.Default));
	}
}
