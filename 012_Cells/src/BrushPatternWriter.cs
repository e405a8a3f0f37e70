/*
 * Writes a pattern fill whose tile comes from a PixelSource, built from either a texture brush's
 * bitmap or a gradient brush. WriteContent emits the pattern's entries sized to that source, then
 * the image group, then the pattern. Draw paints the source once at the origin before the base
 * drawing step.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Texture shape fill format implementation.
/// </summary>
internal sealed class BrushPatternWriter : BrushPatternBase
{
	internal BrushPatternWriter(ElementContext2 contextVar, TextureBrush textureBrushVar) : base(contextVar)
	{
		// The bitmap source takes the context's resolution, and the brush's own Transform becomes
		// the pattern matrix.
		this.pixelSource = new BitmapPixelSource((Bitmap)textureBrushVar.Image, contextVar.GetSettings().GetResolution());
		this.transform = textureBrushVar.Transform;
	}

	internal BrushPatternWriter(ElementContext2 contextVar, GradientCapableBrush brushVar) : base(contextVar)
	{
		this.pixelSource = new GradientPixelSource(brushVar);
		this.FillData = brushVar.GetFillData();
		// Gradient fills carry no matrix, so PatternMatrix returns null for them.
		this.transform = null;
	}

	internal override void WriteContent(ITableWriter writer)
	{
		base.WriteContent(writer);
		writer.WriteValue(StringPool.Lookup(-187833200), 1);
		writer.WriteValue(StringPool.Lookup(-187832477), 2);
		writer.WriteValue(StringPool.Lookup(-187832127), new RectangleF(0f, 0f, (float)this.pixelSource.GetWidth(), (float)this.pixelSource.GetHeight()));
		writer.WriteValue(StringPool.Lookup(-187832451), this.pixelSource.GetWidth());
		writer.WriteValue(StringPool.Lookup(-187832512), this.pixelSource.GetHeight());
		writer.WriteValue(StringPool.Lookup(-187831448));
		writer.BeginGroup();
		PatternImageWriter.WriteImage(writer);
		writer.EndGroup();
		this.WritePattern(writer);
	}

	public override void Draw(ITableWriter writer)
	{
		// The current filter is stored and replaced with FilterParams.None while the image is
		// drawn. It is put back only after PatternStateWriter.Restore.
		FilterParams filter = FormatterRegistry.GetSettings().GetFilter();
		FormatterRegistry.GetSettings().SetFilter(FilterParams.None);
		PatternRenderer.DrawImage(this.pixelSource, PointF.Empty, new SizeF((float)this.pixelSource.GetWidth(), (float)this.pixelSource.GetHeight()));
		base.Draw(writer);
		PatternStateWriter.Restore(writer);
		FormatterRegistry.GetSettings().SetFilter(filter);
	}

	protected override int PatternType
	{
		get
		{
			return 1;
		}
	}

	protected override Matrix PatternMatrix
	{
		get
		{
			return this.transform;
		}
	}

	private readonly PixelSource pixelSource;

	private readonly Matrix transform;
}
