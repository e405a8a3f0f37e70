/*
 * Describes a font by size, unit, style and family, and builds a SizedFont on demand for a record
 * processor. GetFont caches the last font and rebuilds it only when the processor's current scale
 * differs from the scale seen at the last build. A pixel-sized font never rebuilds once it is
 * made. The family descriptor is looked up once through the constructor's styleAccessor session
 * and then reused.
 */
using System.Drawing;

internal sealed class FontSpec
{
	private readonly float emSize;

	private readonly ArgbColor2 sizeUnit;

	private readonly FontStyle fontStyle;

	private readonly string fontFamily;

	private readonly RecordProcessor styleAccessor;

	private readonly bool underlined;

	private FontDescriptor2 descriptor;

	private SizedFont font;

	private float lastScale;

	public FontSpec(float emSize, ArgbColor2 sizeUnit, FontStyle fontStyle, string fontFamily, RecordProcessor styleAccessor)
	{
		this.emSize = emSize;
		this.sizeUnit = sizeUnit;
		this.fontFamily = fontFamily;
		this.styleAccessor = styleAccessor;
		// Underline is kept as a separate flag and stripped from the style that is later passed to
		// SizedFont.
		underlined = (fontStyle & FontStyle.Underline) != 0;
		this.fontStyle = fontStyle & ~FontStyle.Underline;
	}

	public bool IsUnderlined()
	{
		return underlined;
	}

	public SizedFont GetFont(RecordProcessor processor)
	{
		float scale = processor.GetCollector().bnlx().bdqs();
		if (font != null && IsScaleUnchanged(scale))
		{
			return font;
		}
		float size = GetScaledSize(processor);
		font = new SizedFont(size, fontStyle, GetDescriptor());
		lastScale = scale;
		return font;
	}

	private float GetScaledSize(RecordProcessor processor)
	{
		if (sizeUnit == ArgbColor2.Pixel)
		{
			return emSize;
		}
		return (float)processor.GetStore().sgi((double)emSize, sizeUnit) / processor.GetCollector().bnlx().bdqs();
	}

	private bool IsScaleUnchanged(float scale)
	{
		if (sizeUnit == ArgbColor2.Pixel)
		{
			return true;
		}
		return FloatComparer.aswe(scale, lastScale);
	}

	private FontDescriptor2 GetDescriptor()
	{
		if (descriptor == null)
		{
			descriptor = styleAccessor.GetSession().__n52d3593bce0b1c7b28409f2c(fontFamily, fontStyle);
		}
		return descriptor;
	}
}
