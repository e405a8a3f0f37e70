/*
 * Writes a block for a set of glyph runs, for example of text lines, as a packed vertex stream
 * plus fixed header entries. The constructor computes the union of all run bounds first. Both
 * WriteContent and the per-vertex scaling depend on those bounds.
 */
using System.Drawing;

internal sealed class RegionLayout : BinaryBlockWriter, INameProvider2
{
	private readonly string name;

	private readonly LineCollection lines;

	private readonly RectangleF bounds;

	public RegionLayout(ElementContext d, string e, LineCollection x) : base(d)
	{
		this.lines = x;
		this.name = e;
		this.bounds = RegionLayout.ComputeBounds(x);
	}

	private static RectangleF ComputeBounds(LineCollection d)
	{
		// With no runs the bounds stay RectangleF.Empty instead of indexing an empty list.
		if (d.GetRuns().Count == 0)
		{
			return RectangleF.Empty;
		}
		// Seeding with the first run makes the loop's union with that same run harmless.
		RectangleF rectangleF = d.GetRuns()[0].GetBounds();
		foreach (GlyphRun2 run in d.GetRuns())
		{
			rectangleF = RectangleF.Union(rectangleF, run.GetBounds());
		}
		return rectangleF;
	}

	internal override void WriteContent(IBinaryWriter d)
	{
		d.WriteIntEntry(StringTable2.Lookup(-2076950743), 4);
		d.WriteStringEntry(StringTable2.Lookup(-2076950712), ColorFormat.GetRgb().GetName());
		d.WriteIntEntry(StringTable2.Lookup(-2076950632), 16);
		d.WriteIntEntry(StringTable2.Lookup(-2076950649), 8);
		d.WriteIntEntry(StringTable2.Lookup(-2076950609), 8);
		// The first four floats are the bounds, against which the vertex coordinates below are
		// normalized.
		d.WriteFloatArrayEntry(StringTable2.Lookup(-2076950564), new float[]
		{
			this.bounds.Left,
			this.bounds.Right,
			this.bounds.Top,
			this.bounds.Bottom,
			0f,
			1f,
			0f,
			1f,
			0f,
			1f
		});
	}

	protected override void BeforeWrite()
	{
		RecordWriter5 writer = new RecordWriter5(this.Output());
		// Each run gives three points, so the stream holds three vertex records per run.
		foreach (GlyphRun2 run in this.lines.GetRuns())
		{
			this.WriteVertex(writer, run.GetFirstPoint());
			this.WriteVertex(writer, run.GetSecondPoint());
			this.WriteVertex(writer, run.GetThirdPoint());
		}
	}

	private void WriteVertex(RecordWriter5 d, GlyphPoint e)
	{
		PointF pointF = e.GetPosition();
		float x = pointF.X;
		ushort num = RegionLayout.Scale(x, this.bounds.Left, this.bounds.Right);
		pointF = e.GetPosition();
		float y = pointF.Y;
		ushort num2 = RegionLayout.Scale(y, this.bounds.Top, this.bounds.Bottom);
		// Each record takes 8 bytes: a zero byte, then x and y as 16-bit values, then red, green
		// and blue bytes.
		d.WriteByte(0);
		d.WriteUInt16(num);
		d.WriteUInt16(num2);
		d.WriteByte((byte)e.GetColor().GetRed());
		d.WriteByte((byte)e.GetColor().GetGreen());
		d.WriteByte((byte)e.GetColor().GetBlue());
	}

	private static ushort Scale(float d, float e, float x)
	{
		// Maps a value to 0–65535 across the range from e to x. For example, 25 within 0..100
		// gives 0.25 × 65535 ≈ 16384 after rounding.
		return (ushort)MathUtil.Round((d - e) / (x - e) * 65535f);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return this.name;
	}
}
