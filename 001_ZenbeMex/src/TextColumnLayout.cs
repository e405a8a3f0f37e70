/*
 * Distributes collected text lines across path figures and fits them. Lines are shared out as
 * evenly as possible, with earlier figures taking the remainder. A vertical scale is derived from
 * each figure's total line height, and a horizontal scale is derived from lines wider than their
 * figure. The figures are fitted through wly.eukh, the lines are rescaled, and each line is then
 * shifted by its paragraph alignment. Compute builds a new instance for every call, and the steps
 * in ComputeLayout depend on fields set by the steps before them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex;

internal sealed class TextColumnLayout
{
	private readonly PathFigure[] figures;

	private RectangleF bounds;

	private List<ParagraphAlignment> alignments;

	private PathFigure[] fittedFigures;

	private float[] figureWidths;

	private List<LayoutNode2> lines;

	private List<RectangleF> lineBounds;

	private int linesPerFigure = -1;

	private int extraLines = -1;

	private float horizontalScale = 1f;

	private float verticalScale = 1f;

	private TextColumnLayout(PathFigure[] pathFigures, RectangleF area)
	{
		if (pathFigures == null || pathFigures.Length == 0)
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1247150756));
		}
		if (area.IsEmpty)
		{
			throw new ArgumentOutOfRangeException(StringTable.cgza(1247150737));
		}
		figures = pathFigures;
		bounds = area;
	}

	internal static mqt Compute(GroupShape2 group, PathFigure[] pathFigures, Shading shading, RectangleF area, IFontResolver fontResolver, IWarningSink warningSink)
	{
		TextColumnLayout layout = new TextColumnLayout(pathFigures, area);
		return layout.ComputeLayout(group, shading, fontResolver, warningSink);
	}

	private mqt ComputeLayout(GroupShape2 group, Shading shading, IFontResolver fontResolver, IWarningSink warningSink)
	{
		int[] preferredIds = GetPreferredIds();
		CollectLines(group, shading, fontResolver, warningSink, preferredIds);
		// With no lines, mqt.cwgy is returned before any distribution, which avoids the divisions
		// that follow.
		if (lines.Count == 0)
		{
			return mqt.cwgy;
		}
		ComputeRowDistribution();
		ComputeVerticalScale();
		ComputeHorizontalScale();
		fittedFigures = wly.eukh(lineBounds, bounds, figures, linesPerFigure, extraLines, horizontalScale, verticalScale);
		MeasureFigureWidths();
		ApplyScale();
		AlignLines();
		return new mqt(lines.ToArray(), lineBounds.ToArray(), fittedFigures, figureWidths);
	}

	private void ComputeRowDistribution()
	{
		// Seven lines over three figures give 2 lines per figure with 1 extra, so figure 0 takes 3
		// lines. With fewer lines than figures, linesPerFigure is 0 and each line gets a figure of
		// its own.
		linesPerFigure = lines.Count / figures.Length;
		extraLines = lines.Count % figures.Length;
	}

	private void CollectLines(GroupShape2 group, Shading shading, IFontResolver fontResolver, IWarningSink warningSink, int[] preferredIds)
	{
		dkd collector = new dkd(group, shading, fontResolver, warningSink);
		collector.asjv(preferredIds);
		lines = collector.asjv();
		lineBounds = collector.asjw();
		alignments = collector.asjx();
	}

	private void ApplyScale()
	{
		BoundsCalculator calculator = new BoundsCalculator();
		ClipHelper clipHelper = new ClipHelper();
		for (int i = 0; i < lines.Count; i++)
		{
			clipHelper.ayte(lines[i], horizontalScale);
			lineBounds[i] = calculator.ejfk(lines[i]);
		}
	}

	private void ComputeVerticalScale()
	{
		float scale = 1f;
		int lineIndex = 0;
		for (int i = 0; i < figures.Length; i++)
		{
			float height = 0f;
			// The heights of each figure's lines are summed in order. The walk ends once every
			// line is used, so figures without lines do not lower the scale.
			int count = linesPerFigure + ((i < extraLines) ? 1 : 0);
			for (int j = 0; j < count; j++)
			{
				float previous = height;
				RectangleF lineRect = lineBounds[lineIndex];
				height = previous + lineRect.Height;
				lineIndex++;
			}
			float figureScale = GetScaleForHeight(bounds.Size, height);
			if (figureScale < scale)
			{
				scale = figureScale;
			}
			if (lineBounds.Count <= lineIndex)
			{
				break;
			}
		}
		verticalScale = scale;
	}

	private void ComputeHorizontalScale()
	{
		float scale = verticalScale;
		float[] widths = new float[figures.Length];
		for (int i = 0; i < figures.Length; i++)
		{
			widths[i] = WidthMeasurer.MeasureWidth(figures[i]);
		}
		for (int j = 0; j < lines.Count; j++)
		{
			RectangleF lineRect = lineBounds[j];
			float width = lineRect.Width;
			int figureIndex = GetFigureIndex(j);
			float available = widths[figureIndex];
			if (available < width)
			{
				float lineScale = verticalScale * (available / width);
				if (lineScale < scale)
				{
					scale = lineScale;
				}
			}
		}
		horizontalScale = scale;
	}

	private static float GetScaleForHeight(SizeF size, float height)
	{
		float extent = Math.Max(size.Width, size.Height);
		// The line height is compared with the larger side of the area. A height of 25 against an
		// extent of 100 gives 1 / (1 + 0.5), or about 0.667, and a height of 0 gives 1.
		return 1f / (1f + 2f * height / extent);
	}

	private void MeasureFigureWidths()
	{
		figureWidths = new float[fittedFigures.Length];
		for (int i = 0; i < fittedFigures.Length; i++)
		{
			figureWidths[i] = WidthMeasurer.MeasureWidth(fittedFigures[i]);
		}
	}

	private void AlignLines()
	{
		for (int i = 0; i < lines.Count; i++)
		{
			RectangleF lineRect = lineBounds[i];
			// figureWidths is indexed by line, so fittedFigures must have at least one entry per
			// line.
			float figureWidth = figureWidths[i];
			ParagraphAlignment alignment = alignments[i];
			float offset;
			switch (alignment)
			{
			case ParagraphAlignment.Left:
				offset = 0f;
				break;
			case ParagraphAlignment.Right:
				offset = figureWidth - lineRect.Width;
				break;
			default:
				offset = (figureWidth - lineRect.Width) * 0.5f;
				break;
			}
			offset -= lineRect.Left;
			GroupShape4 group = (GroupShape4)(object)lines[i];
			AffineMatrix matrix = new AffineMatrix();
			matrix.Translate(offset, 0f, MatrixOrder.Prepend);
			group.aifb(matrix);
			NodeUpdater.dqtt((LayoutNode2)(object)group, true, false, false);
			lines[i] = (LayoutNode2)(object)group;
			// After the shift, the bounds span the full figure width starting at x 0 and keep the
			// line's top and height.
			lineBounds[i] = new RectangleF(0f, lineRect.Top, figureWidth, lineRect.Height);
		}
	}

	private int GetFigureIndex(int lineIndex)
	{
		if (lineIndex < (linesPerFigure + 1) * extraLines)
		{
			return lineIndex / (linesPerFigure + 1);
		}
		return extraLines + (lineIndex - (linesPerFigure + 1) * extraLines) / linesPerFigure;
	}

	private static int[] GetPreferredIds()
	{
		return new int[8] { 825, 830, 815, 810, 820, 140, 80, 300 };
	}
}
