/*
 * Measures and draws one text run as a label whose box is transposed: the measured width becomes
 * Height, and the measured height becomes Width. The constructor measures the run once through
 * CreateFont and MeasureRun, and DrawGlyph later adds it to a drawing group at a given origin.
 */
using System;

internal sealed class TextLabel : TextLayoutBase2
{
	internal TextRun2 Label;

	private ReportVisitor visitor;

	private float scale;

	private double[] factors;

	public TextLabel(TextRun2 run, ReportVisitor visitor, float scale, double[] factors)
	{
		this.visitor = visitor;
		this.scale = scale;
		this.factors = factors;
		Label = run;
		System.Drawing.SizeF sizeF;
		// A run equal to one pooled string is measured using another pooled string to get its
		// height, then left with empty text and zero width.
		if (Label.bggv == StringPool.Lookup(-187721542))
		{
			Label.bggv = StringPool.Lookup(-187853383);
			sizeF = MeasureRun(Label);
			Label.bggv = string.Empty;
			sizeF.Width = 0f;
		}
		else
		{
			sizeF = MeasureRun(run);
		}
		base.Width = sizeF.Height;
		Height = sizeF.Width;
	}

	public override void DrawGlyph(DrawingGroup group, System.Drawing.PointF origin)
	{
		float x = origin.X;
		float y = origin.Y;
		AddRun(group, Label, new System.Drawing.PointF(x, y));
	}

	private System.Drawing.SizeF MeasureRun(TextRun2 run)
	{
		FontHandle font = CreateFont(run);
		TextElement element = new TextElement(font, System.Drawing.Color.Black, new System.Drawing.PointF(0f, 0f), run.bggv, run.bggw.tiw(), run.bggw.tiy());
		Baseline = element.axan().oka();
		// The height converts the measured pixel height to points with 72 divided by the DPI, then
		// scales it by factors[1], so factors needs at least two elements.
		return new System.Drawing.SizeF(font.okc().GetTextWidth(run.bggv, font.ojs()), TextMeasurer4.MeasureString(run.bggw.tjc(), (float)run.bggw.tjf(), StringPool.Lookup(-187699752), font.ojt()).Height * 72f / DpiHelper.GetDpi() * (float)factors[1]);
	}

	private void AddRun(DrawingGroup group, TextRun2 run, System.Drawing.PointF position)
	{
		FontHandle font = CreateFont(run);
		// Empty runs add nothing; otherwise the colour is made opaque, and carriage returns in the
		// run's own text are replaced with spaces.
		if (run.bggv.Length > 0)
		{
			System.Drawing.Color color = System.Drawing.Color.FromArgb(255, run.bggw.tjj().R, run.bggw.tjj().G, run.bggw.tjj().B);
			run.bggv = run.bggv.Replace('\r', ' ');
			TextElement element = new TextElement(font, color, new System.Drawing.PointF(position.X, position.Y), run.bggv, run.bggw.tiw(), run.bggw.tiy());
			element.axan(run.bggw.tja());
			group.aroh(element);
		}
	}

	private FontHandle CreateFont(TextRun2 run)
	{
		// The font size never drops below 0.1, even when scaling yields zero or a negative size.
		float size = System.Math.Max(0.1f, TextLayoutBase.MeasureWidth(run.bggw.tjf(), scale));
		System.Drawing.FontStyle fontStyle = run.bggw.tjs();
		return FontHandle.ojr(run.bggw.tjc(), size, fontStyle);
	}
}
