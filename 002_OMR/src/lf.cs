/*
 * Provides a union-find node, System.Drawing text placement helpers, a pipeline that turns a
 * candidate mark's pixels into raw, central and normalized moments plus seven moment invariants,
 * and a designer that places a label box beside an input box. The moment stages pass data only
 * through the MarkCandidate, each reading what the previous stage stored, so they must run in the
 * order ComputeAllMoments uses. The designer reserves rectangles in a coordinate map during
 * Allocate and draws later, when each rectangle's validation event fires, using state held in a
 * nested callback object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers.Helpers;
using Aspose.OMR.Generation.MovementVectors;

/// <summary>
/// Each node starts as its own root with rank and tag zero; equality and hashing depend only on the
/// integer value, so separate nodes with the same value match in sets and dictionaries.
/// </summary>
internal sealed class DisjointSetNode
{
	private int valuei;

	private DisjointSetNode parent;

	private int rank;

	private int tag;

	internal DisjointSetNode(int value)
	{
		SetValue(value);
		SetParent(this);
		SetRank(0);
		SetTag(0);
	}

	internal int GetValue()
	{
		return valuei;
	}

	internal void SetValue(int value)
	{
		valuei = value;
	}

	internal DisjointSetNode GetParent()
	{
		return parent;
	}

	internal void SetParent(DisjointSetNode node)
	{
		parent = node;
	}

	internal int GetRank()
	{
		return rank;
	}

	internal void SetRank(int value)
	{
		rank = value;
	}

	internal int GetTag()
	{
		return tag;
	}

	internal void SetTag(int value)
	{
		tag = value;
	}

	/// <summary>
	/// Walks parent links to the root, then points only this node straight at it, leaving the nodes
	/// in between unchanged; for a -&gt; b -&gt; c -&gt; d, a's parent becomes d while b still
	/// points to c.
	/// </summary>
	internal DisjointSetNode Find()
	{
		DisjointSetNode current = this;
		DisjointSetNode next = GetParent();
		for (; current != next; current = next, next = next.GetParent())
		{
		}
		SetParent(next);
		return GetParent();
	}

	/// <summary>
	/// Links the two given nodes without calling Find, so the rank comparison is meaningful only
	/// for roots. The lower-ranked node goes under the other; on a tie this node goes under other,
	/// whose rank rises by one, so ranks 1 and 1 leave other as root with rank 2.
	/// </summary>
	internal void Union(DisjointSetNode other)
	{
		if (other.GetRank() < GetRank())
		{
			other.SetParent(this);
			return;
		}
		SetParent(other);
		if (GetRank() == other.GetRank())
		{
			other.SetRank(other.GetRank() + 1);
		}
	}

	public override bool Equals(object obj)
	{
		if (!(obj is DisjointSetNode node))
		{
			return false;
		}
		return node.GetValue() == GetValue();
	}

	public override int GetHashCode()
	{
		return GetValue();
	}

	public override string ToString()
	{
		return GetValue().ToString();
	}
}
internal static class TextDrawingExtensions
{
	private static Font font;

	private static void StoreFont(Font value)
	{
		font = value;
	}

	/// <summary>
	/// Centres the rounded-up text height in area using integer division: Y 10, height 40 and text
	/// height 15 give 10 + 20 - 7 = 23.
	/// </summary>
	internal static int MeasureVerticalOffset(this Graphics graphics, string text, Font textFont, Rectangle area)
	{
		int height = PrecisionHelper.CeilSize(graphics.MeasureString(text, textFont)).Height;
		return area.Y + area.Height / 2 - height / 2;
	}

	/// <summary>
	/// Left returns area.Left and Right truncates area.Right minus the width; any other alignment
	/// value returns 0. For Center, Left 100, Width 50 and text width 20 give 100 + 25 - 10 = 115.
	/// </summary>
	internal static int MeasureHorizontalOffset(this Graphics graphics, string text, Font textFont, Rectangle area, AlignmentEnum alignment)
	{
		float width = graphics.MeasureString(text, textFont).Width;
		int result = 0;
		if (alignment == AlignmentEnum.Left)
		{
			result = area.Left;
		}
		else if (alignment == AlignmentEnum.Center)
		{
			result = PrecisionHelper.Int(area.Left + area.Width / 2 - width / 2f);
		}
		else if (alignment == AlignmentEnum.Right)
		{
			result = (int)(area.Right - width);
		}
		return result;
	}

	internal static void SetFont(Font value)
	{
		StoreFont(value);
	}

	/// <summary>
	/// Splits area into one row rectangle per line and aligns each line horizontally within its
	/// row.
	/// </summary>
	internal static void DrawStringsInCells(this Graphics graphics, System.Collections.Generic.List<string> lines, Font textFont, Brush brush, Rectangle area, AlignmentEnum alignment)
	{
		System.Collections.Generic.List<Rectangle> list = RectangleExtensions.SplitRows(area, lines.Count);
		for (int i = 0; i < lines.Count; i++)
		{
			Rectangle layoutRectangle = list[i];
			string text = lines[i];
			int x = graphics.MeasureHorizontalOffset(text, textFont, layoutRectangle, alignment);
			// Every line is drawn at the top Y of its own row.
			graphics.DrawString(text, textFont, brush, x, layoutRectangle.Y);
		}
	}

	/// <summary>
	/// Like DrawStringsInCells, but each line is also centred vertically in its row.
	/// </summary>
	internal static void DrawCentered(this Graphics graphics, System.Collections.Generic.List<string> lines, Font textFont, Brush brush, Rectangle area, AlignmentEnum alignment)
	{
		System.Collections.Generic.List<Rectangle> list = RectangleExtensions.SplitRows(area, lines.Count);
		for (int i = 0; i < lines.Count; i++)
		{
			Rectangle layoutRectangle = list[i];
			string text = lines[i];
			int y = graphics.MeasureVerticalOffset(text, textFont, layoutRectangle);
			int x = graphics.MeasureHorizontalOffset(text, textFont, layoutRectangle, alignment);
			graphics.DrawString(text, textFont, brush, x, y);
		}
	}

	internal static void DrawCentered(this Graphics graphics, Font textFont, Brush brush, string text, Rectangle area)
	{
		int y = graphics.MeasureVerticalOffset(text, textFont, area);
		int x = graphics.MeasureHorizontalOffset(text, textFont, area, AlignmentEnum.Center);
		graphics.DrawString(text, textFont, brush, new Point(x, y));
	}
}
internal static class MomentCalculator
{
	internal static void ComputeAllMoments(MarkCandidate candidate)
	{
		ComputeRawMoments(candidate);
		ComputeCentralizedMoments(candidate);
		ComputeInvariantMoments(candidate);
	}

	/// <summary>
	/// Normalizes the central moments by powers of the pixel count m00: second-order moments are
	/// divided by m00 squared, and third-order moments by m00 to the power 2.5, which is the square
	/// root of m00^-4 times m00^-1. With 4 pixels, a second-order moment of 8 becomes 8/16 = 0.5.
	/// An empty candidate has Measure1 of zero, which makes these scales infinite.
	/// </summary>
	internal static void ComputeInvariantMoments(MarkCandidate candidate)
	{
		MetricsSnapshot snapshot = new MetricsSnapshot();
		Measurements central = candidate.GetKind();
		double inverseArea = 1.0 / central.GetMeasure1();
		double secondOrderScale = 1.0 / (central.GetMeasure1() * central.GetMeasure1());
		double thirdOrderScale = Math.Sqrt(secondOrderScale * secondOrderScale * inverseArea);
		double eta20 = central.GetMeasure3() * secondOrderScale;
		double eta02 = central.GetMeasure4() * secondOrderScale;
		double eta11 = central.GetMeasure2() * secondOrderScale;
		double eta21 = central.GetMeasure5() * thirdOrderScale;
		double eta12 = central.GetMeasure6() * thirdOrderScale;
		double eta30 = central.GetMeasure7() * thirdOrderScale;
		double eta03 = central.GetMeasure8() * thirdOrderScale;
		// The setter names do not describe the values: MinX holds eta11, MinY eta02, MaxY eta20,
		// CenterX eta21, MaxX eta12, Spread eta30 and CenterY eta03.
		candidate.SetLayout(new FeatureVector());
		candidate.GetLayout().SetMinX(eta11);
		candidate.GetLayout().SetMinY(eta02);
		candidate.GetLayout().SetMaxY(eta20);
		candidate.GetLayout().SetCenterX(eta21);
		candidate.GetLayout().SetMaxX(eta12);
		candidate.GetLayout().SetSpread(eta30);
		candidate.GetLayout().SetCenterY(eta03);
		// The seven metrics are Hu's moment invariants built from the normalized moments; they are
		// meant to stay nearly constant when the pixel set is moved, scaled or rotated.
		snapshot.SetFirstMetric(eta20 + eta02);
		snapshot.SetSecondMetric((eta20 - eta02) * (eta20 - eta02) + 4.0 * (eta11 * eta11));
		snapshot.SetThirdMetric((eta30 - 3.0 * eta12) * (eta30 - 3.0 * eta12) + (3.0 * eta21 - eta03) * (3.0 * eta21 - eta03));
		snapshot.SetFourthMetric((eta30 + eta12) * (eta30 + eta12) + (eta21 + eta03) * (eta21 + eta03));
		snapshot.SetFifthMetric((eta30 - 3.0 * eta12) * (eta30 + eta12) * ((eta30 + eta12) * (eta30 + eta12) - 3.0 * (eta21 + eta03) * (eta21 + eta03)) + (3.0 * eta21 - eta03) * (eta21 + eta03) * (3.0 * (eta30 + eta12) * (eta30 + eta12) - (eta21 + eta03) * (eta21 + eta03)));
		snapshot.SetSixthMetric((eta20 - eta02) * ((eta30 + eta12) * (eta30 + eta12) - (eta21 + eta03) * (eta21 + eta03)) + 4.0 * eta11 * (eta30 + eta12) * (eta21 + eta03));
		snapshot.SetSeventhMetric((3.0 * eta21 - eta03) * (eta30 + eta12) * ((eta30 + eta12) * (eta30 + eta12) - 3.0 * (eta21 + eta03) * (eta21 + eta03)) - (eta30 - 3.0 * eta12) * (eta21 + eta03) * (3.0 * (eta30 + eta12) * (eta30 + eta12) - (eta21 + eta03) * (eta21 + eta03)));
		candidate.SetStyle(snapshot);
	}

	/// <summary>
	/// Converts raw sums into moments about the centroid taken from Score12 and Score13. Measure2
	/// to Measure8 hold the xy, x², y², x²y, xy², x³ and y³ central moments, in that order;
	/// Measure1 keeps the count and Measure9 its reciprocal. For pixels (0,0) and (2,0), centerX is
	/// about 1 and Measure3 = 4 - 2*1 = 2.
	/// </summary>
	internal static void ComputeCentralizedMoments(MarkCandidate candidate)
	{
		MetricSet raw = candidate.GetConfig();
		Measurements central = new Measurements();
		double centerX = raw.GetScore12();
		double centerY = raw.GetScore13();
		central.SetMeasure1(raw.GetScore1());
		central.SetMeasure2(raw.GetScore4() - raw.GetScore3() * centerX);
		central.SetMeasure3(raw.GetScore5() - raw.GetScore2() * centerX);
		central.SetMeasure4(raw.GetScore6() - raw.GetScore3() * centerY);
		central.SetMeasure5(raw.GetScore7() - 2.0 * centerX * raw.GetScore4() - centerY * raw.GetScore5() + 2.0 * centerX * centerX * raw.GetScore3());
		central.SetMeasure6(raw.GetScore8() - 2.0 * centerY * raw.GetScore4() - centerX * raw.GetScore6() + 2.0 * centerY * centerY * raw.GetScore2());
		central.SetMeasure7(raw.GetScore9() - 3.0 * centerX * raw.GetScore5() + 2.0 * centerX * centerX * raw.GetScore2());
		central.SetMeasure8(raw.GetScore10() - 3.0 * centerY * raw.GetScore6() + 2.0 * centerY * centerY * raw.GetScore3());
		central.SetMeasure9(raw.GetScore11());
		candidate.SetKind(central);
	}

	internal static void ComputeRawMoments(MarkCandidate candidate)
	{
		List<Aspose.OMR.Model.Elementary.Pixel> pixels = candidate.GetPixels();
		MetricSet metrics = new MetricSet();
		double count = 0.0;
		double sumY = 0.0;
		double sumX = 0.0;
		double sumXY = 0.0;
		double sumYSquared = 0.0;
		double sumXSquared = 0.0;
		double sumXYSquared = 0.0;
		double sumYXSquared = 0.0;
		double sumXCubed = 0.0;
		double sumYCubed = 0.0;
		for (int i = 0; i < pixels.Count; i++)
		{
			// Coordinates are truncated to int, but the squares come from the unrounded positions,
			// so X = 2.5 gives x = 2 but xSquared = 6.
			int y = (int)pixels[i].Position.Y;
			int x = (int)pixels[i].Position.X;
			int xSquared = (int)(pixels[i].Position.X * pixels[i].Position.X);
			int ySquared = (int)(pixels[i].Position.Y * pixels[i].Position.Y);
			count += 1.0;
			sumY += (double)y;
			sumX += (double)x;
			sumXY += (double)(x * y);
			sumYSquared += (double)ySquared;
			sumXSquared += (double)xSquared;
			sumXYSquared += (double)x * (double)ySquared;
			sumYXSquared += (double)y * (double)xSquared;
			sumXCubed += (double)x * (double)xSquared;
			sumYCubed += (double)y * (double)ySquared;
		}
		// Score2 to Score10 hold the sums of x, y, xy, x², y², yx², xy², x³ and y³, in that order,
		// although the setters below are not called in numeric order.
		metrics.SetScore1(count);
		metrics.SetScore3(sumY);
		metrics.SetScore2(sumX);
		metrics.SetScore4(sumXY);
		metrics.SetScore6(sumYSquared);
		metrics.SetScore5(sumXSquared);
		metrics.SetScore8(sumXYSquared);
		metrics.SetScore7(sumYXSquared);
		metrics.SetScore9(sumXCubed);
		metrics.SetScore10(sumYCubed);
		// Adding 1E-07 gives an empty pixel list a large finite reciprocal instead of a division
		// by zero; Score12 and Score13 are then the centroid X and Y.
		metrics.SetScore11(1.0 / (metrics.GetScore1() + 1E-07));
		metrics.SetScore12(metrics.GetScore11() * metrics.GetScore2());
		metrics.SetScore13(metrics.GetScore11() * metrics.GetScore3());
		candidate.SetConfig(metrics);
	}
}

internal sealed class InputGroupDesigner : BaseElementDesigner
{
	private readonly InputGroup _inputGroup;

	private readonly Graphics _graphics;

	private readonly TemplateCreator _templateCreator;

	private readonly DefaultSetter _defaultSetter;

	private readonly DesignDirector _designDirector;

	private GlobalPageSettings _pageSettings;

	public InputGroupDesigner(BaseMovementVector movementVector, InputGroup inputGroup, Graphics graphics, TemplateCreator templateCreator, DefaultSetter defaultSetter, DesignDirector designDirector, GlobalPageSettings pageSettings)
		: base(movementVector)
	{
		_inputGroup = inputGroup;
		_graphics = graphics;
		_templateCreator = templateCreator;
		_defaultSetter = defaultSetter;
		_designDirector = designDirector;
		_pageSettings = pageSettings;
	}

	private InputGroup GetInputGroup()
	{
		return _inputGroup;
	}

	private Graphics GetGraphics()
	{
		return _graphics;
	}

	private TemplateCreator GetTemplateCreator()
	{
		return _templateCreator;
	}

	private DefaultSetter GetDefaultSetter()
	{
		return _defaultSetter;
	}

	/// <summary>
	/// Needs the group's first two children to be ContentConfig objects, the label and then the
	/// input; a null or short child list becomes nulls, which the check below rejects with an
	/// exception.
	/// </summary>
	internal override CoordinateMap Allocate(CoordinateMap parent)
	{
		DrawCallbacks callbacks = new DrawCallbacks();
		callbacks.Designer = this;
		base.Current = CoordinateMap.FromParent(parent);
		SectionLayouter sectionLayouter = new SectionLayouter(GetGraphics(), GetDefaultSetter().TextFont, GetTemplateCreator(), base.MovementVector, _pageSettings, null, null);
		Rectangle startCursor = base.MovementVector.GetStartCursor(base.Current.GetMaxSize());
		// Indent of 3% of the start cursor's width, applied through the movement vector.
		int num = PrecisionHelper.Int((float)startCursor.Width * 0.03f);
		startCursor = base.MovementVector.Offset(startCursor, num, 0);
		callbacks.LabelConfig = GetInputGroup().Children?.FirstOrDefault() as ContentConfig;
		callbacks.InputConfig = GetInputGroup().Children?.ElementAtOrDefault(1) as ContentConfig;
		if (callbacks.LabelConfig == null || callbacks.InputConfig == null)
		{
			throw new InvalidConfigurationException(StringResolver.Lookup(-1098459942) + GetInputGroup().Name + StringResolver.Lookup(-1098458316));
		}
		callbacks.LabelFont = TextStyle.FromContentConfig(callbacks.LabelConfig).CreateFont();
		Size labelMaxSize = Size.Empty;
		// The label may use 30% of the secondary extent; the input below gets 60%.
		int secondaryValue = (int)((float)base.MovementVector.GetSecondaryValue(startCursor.Size) * 0.3f);
		labelMaxSize = base.MovementVector.SetSecondaryAxis(labelMaxSize, secondaryValue);
		callbacks.LabelLines = sectionLayouter.WrapText(callbacks.LabelConfig.Name, callbacks.LabelFont, labelMaxSize, out var labelSize);
		Rectangle leftRectangle = new Rectangle(startCursor.Location, labelSize);
		callbacks.InputFont = TextStyle.FromContentConfig(callbacks.InputConfig).CreateFont();
		Size inputMaxSize = Size.Empty;
		int secondaryValue2 = (int)((float)base.MovementVector.GetSecondaryValue(startCursor.Size) * 0.6f);
		inputMaxSize = base.MovementVector.SetSecondaryAxis(inputMaxSize, secondaryValue2);
		callbacks.InputLines = sectionLayouter.WrapText(callbacks.InputConfig.Name, callbacks.InputFont, inputMaxSize, out var inputSize);
		Rectangle rectangle = new Rectangle(startCursor.Location, inputSize);
		// The input box starts after the label's secondary size plus a 3% gap; an extent of 1000
		// and a label of 250 give 250 + 30 = 280.
		int num2 = PrecisionHelper.Int((float)base.MovementVector.GetSecondaryValue(leftRectangle.Size) + (float)base.MovementVector.GetSecondaryValue(startCursor.Size) * 0.03f);
		rectangle = base.MovementVector.Offset(rectangle, num2, 0);
		base.MovementVector.AlignRectanglesPrimary(ref leftRectangle, ref rectangle);
		CoordinateRectangle coordinateRectangle = base.Current.AddGraphic(StringResolver.Lookup(-1098458298), leftRectangle, -1);
		// Drawing is deferred until the map raises OnSuccessfullValidation for this rectangle.
		coordinateRectangle.OnSuccessfullValidation += callbacks.DrawLabel;
		CoordinateRectangle coordinateRectangle2 = base.Current.AddGraphic(StringResolver.Lookup(-1098458277), rectangle, -1);
		coordinateRectangle2.OnSuccessfullValidation += callbacks.DrawInput;
		// Without a total bounding rectangle, the map is returned without the trailing spacer.
		if (!base.Current.TryGetTotal(out var total))
		{
			return base.Current;
		}
		Rectangle nextPrimary = base.MovementVector.GetNextPrimary(total);
		// A 20-unit spacer along the primary axis follows the group.
		nextPrimary.Size = base.MovementVector.SetPrimaryAxis(nextPrimary.Size, 20);
		base.Current.AddGraphic(StringResolver.Lookup(-1098460866), nextPrimary, -1);
		return base.Current;
	}

	/// <summary>
	/// Carries the fonts, wrapped lines and configs from Allocate to the handlers, which receive
	/// only the area.
	/// </summary>
	private sealed class DrawCallbacks
	{
		public InputGroupDesigner Designer;

		public List<string> LabelLines;

		public Font LabelFont;

		public ContentConfig LabelConfig;

		public List<string> InputLines;

		public Font InputFont;

		public ContentConfig InputConfig;

		internal void DrawLabel(Rectangle area)
		{
			BorderDrawing.DrawBorder(Designer.GetGraphics(), area, BorderAttributes.FromInputGroupLabel(Designer.GetInputGroup()));
			TextDrawingExtensions.DrawCentered(Designer.GetGraphics(), LabelLines, LabelFont, Designer.GetDefaultSetter().TextBrush, area, LabelConfig.Alignment);
		}

		/// <summary>
		/// The text is drawn before the border here, so the border paints over any text that
		/// reaches the edge; the label draws its border first.
		/// </summary>
		internal void DrawInput(Rectangle area)
		{
			TextDrawingExtensions.DrawCentered(Designer.GetGraphics(), InputLines, InputFont, Designer.GetDefaultSetter().TextBrush, area, InputConfig.Alignment);
			BorderDrawing.DrawBorder(Designer.GetGraphics(), area, BorderAttributes.FromInputGroupInput(Designer.GetInputGroup()));
		}
	}
}
