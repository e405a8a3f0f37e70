/*
 * Holds one piece of text with its font, brush and measurer, and turns it into a single drawable
 * node. Size measures the text once through the measurer and caches the result. ApplyScale
 * replaces the text through the measurer and clears that cache, so the next call to Size measures
 * again.
 */
using System.Drawing;
using ns196.jx.ns82.ns64;

namespace ns186.jx.ns45.ns13.ns166.ns167.ns168.ns169.ns170.ns171.ns172.ns173.ns174.ns175.ns176.ns177.ns178.ns179.ns180.ns181.ns182.ns183.ns184.ns185.ns186.ns187.ns188.ns189.ns190.ns191.ns192.ns193.ns194.ns195.ns196.ns197.ns198.ns199.ns200.ns201.ns202.ns203.ns204.ns37.ns38.ns39.ns40.ns41.ns42.ns43.ns44.ns45.ns46.ns47.ns48.ns49.ns50.ns51.ns52.ns53.ns54.ns55.ns56.ns57.ns58.ns59.ns60.ns61.ns62.ns63.ns64.ns65.ns66.ns67.ns68.ns69.ns70.ns71.ns72.ns73.ns74.ns75.ns76.ns77.ns78.ns79.ns80.ns81.ns82.ns83.ns24.ns25.ns26.ns27.ns28.ns29.ns30.ns31.ns32.ns33.ns34.ns35.ns36.ns0;

internal sealed class TextRun : PositionedElement
{
	private readonly FontSpec font;

	private ArgbColor brush;

	private string text;

	private readonly TextMeasurer measurer;

	/// <summary>
	/// SizeF.Empty marks the cache as unset, so text that measures as zero size is measured again
	/// on every call.
	/// </summary>
	private SizeF cachedSize = SizeF.Empty;

	public TextRun(ArgbColor brush, FontSpec font, string text, TextMeasurer measurer)
	{
		this.brush = brush;
		this.font = font;
		this.text = text;
		this.measurer = measurer;
	}

	public ArgbColor GetBrush()
	{
		return brush;
	}

	public void SetBrush(ArgbColor value)
	{
		brush = value;
	}

	public FontSpec GetFont()
	{
		return font;
	}

	public string GetText()
	{
		return text;
	}

	public void ApplyScale(float scale)
	{
		text = measurer.__n069bba4d39f85b842a6153dc(this, scale);
		cachedSize = SizeF.Empty;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override SizeF Size()
	{
		if (cachedSize == SizeF.Empty)
		{
			cachedSize = measurer.baev(text, font);
		}
		return cachedSize;
	}

	public override SceneNode[] GetChildNodes()
	{
		return new SceneNode[1] { ToStyledText() };
	}

	public TextShape2 ToStyledText()
	{
		FontRegistry2 registry = FontRegistry2.GetDefaultInstance();
		// A null brush falls back to ArgbColor.Black for both colour arguments. The font is
		// requested from the default FontRegistry2 on each call.
		return new TextShape2(registry.CreateFont(font.FamilyName, font.SizePoints, font.Style), (brush != null) ? brush : ArgbColor.Black, (brush != null) ? brush : ArgbColor.Black, Location(), text, Size(), 0f);
	}
}
