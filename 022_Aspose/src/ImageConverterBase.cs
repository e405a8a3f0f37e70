/*
 * Builds a TTF-kind FontFile from a source LayerBase. Fetch creates the target first and then
 * copies resolution values onto it. Subclasses can override Fetch, ApplyResolution and
 * ReadResolution, and can use ResolveEntry and ResetOptions as helpers.
 */
using System;

internal abstract class ImageConverterBase : IResultSource
{
	protected LayerBase sourceImage;

	public ImageConverterBase(LayerBase source)
	{
		sourceImage = source;
	}

	public virtual FontFile Fetch()
	{
		FontFile font = CreateTargetImage();
		ApplyResolution(font);
		return font;
	}

	protected FontFile CreateTargetImage()
	{
		FontFile font = (FontFile)LayerBase.Create(CellKind.TTF, sourceImage, new FlagHolder3(true));
		// Raises the header revision to at least 255, and higher values are kept.
		if (font.Tables().Header().GetRevision() < 255)
		{
			font.Tables().Header().SetRevision(byte.MaxValue);
		}
		// The source text becomes both the family name and the unique identifier.
		font.SetText(sourceImage.GetText());
		font.Tables().Names().SetName(NameTable.NameId.FontFamily, font.GetText());
		font.Tables().Names().SetName(NameTable.NameId.UniqueIdentifier, font.GetText());
		return font;
	}

	protected virtual void ApplyResolution(FontFile target)
	{
		ReadResolution(sourceImage, out double horizontal, out var vertical);
		((LayerBase)target).Metrics().ResolutionX(sourceImage.Metrics().ResolutionX());
		((LayerBase)target).Metrics().ResolutionX(horizontal);
		((LayerBase)target).Metrics().ResolutionY(vertical);
		((LayerBase)target).Metrics().AltResolutionX(horizontal);
		((LayerBase)target).Metrics().AltResolutionY(vertical);
		// Casting to ushort drops the fractional part.
		target.Tables().Os2().SetWinAscent((ushort)horizontal);
		target.Tables().Os2().SetWinDescent((ushort)Math.Abs(vertical));
	}

	/// <summary>
	/// Prefers the primary resolution, falls back to the alternative one, and leaves 0 when neither
	/// qualifies. Horizontal needs a positive value, while vertical accepts any non-zero value,
	/// including negatives.
	/// </summary>
	protected virtual void ReadResolution(IElementWriter element, out double horizontal, out double vertical)
	{
		horizontal = 0.0;
		vertical = 0.0;
		if (element.Metrics().ResolutionX() > 0.0)
		{
			horizontal = element.Metrics().ResolutionX();
		}
		else if (element.Metrics().AltResolutionX() > 0.0)
		{
			horizontal = element.Metrics().AltResolutionX();
		}
		if (Math.Abs(element.Metrics().ResolutionY()) > 0.0)
		{
			vertical = element.Metrics().ResolutionY();
		}
		else if (Math.Abs(element.Metrics().AltResolutionY()) > 0.0)
		{
			vertical = element.Metrics().AltResolutionY();
		}
	}

	protected Canvas ResolveEntry(EquatableKey key, FontFile target)
	{
		Canvas canvas = sourceImage.Metrics().FindEntry(key);
		if (canvas == null)
		{
			return null;
		}
		// Only an all-zero bounds box gets a scale, taken from the target's ResolutionX, so the
		// result depends on whether ApplyResolution has run on that target.
		if (canvas.Bounds().Left() == 0.0 && canvas.Bounds().Right() == 0.0 && canvas.Bounds().Top() == 0.0 && canvas.Bounds().Bottom() == 0.0)
		{
			canvas.SetScale(((LayerBase)target).Metrics().ResolutionX());
		}
		return canvas;
	}

	protected static void ResetOptions(FontFile font)
	{
		font.Tables().Kerning().Clear();
		font.Tables().Post().SetFlags(65535u);
	}
}
