/*
 * Lays out, paints and hit-tests a pie or doughnut chart built from an array of values.
 * Constructors and setters only store geometry, palette, explode offsets, labels and series.
 * LoadModel then calls BuildSlices, and optionally FitToBounds, to turn them into the Slices
 * array, which stays null until then. BuildSlices puts the slice spanning 270 degrees first and
 * records each slice's value index in SliceIndices; painting, label placement and HitTest all walk
 * that order. Draw paints shadows, faces and outlines, while PlaceLabels and PackLabels store
 * label rectangles on the data labels and DrawLabels measures, positions and draws them with
 * leader lines.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed partial class PieChart : IDisposable
{
	/// <summary>
	/// Maps each position in Slices to the index of the value it came from; BuildSlices fills it in
	/// parallel with Slices, and HitTest uses it to report original indices.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayList SliceIndices = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float OriginX;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float OriginY;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float Width;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float Height;

	/// <summary>
	/// Fraction of the height given to the hole: GetInnerSize multiplies the height by (1 -
	/// HoleSize), GetRadius multiplies by HoleSize, and Draw picks the smoothing for faces by
	/// whether it is positive.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float HoleSize;

	/// <summary>
	/// Kept in [0, 360) when set through SetStartAngle; BuildSlices starts the first slice at this
	/// angle.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float StartAngle;

	/// <summary>
	/// Starts empty so GetMaxExplode and the totals in BuildSlices and the label methods see no
	/// values rather than null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected double[] Values = new double[0];

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Slice2[] Slices;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DataPointCollection Series;

	/// <summary>
	/// Slice colors, taken in order and cycled by BuildSlices: with twelve entries, the thirteenth
	/// value reuses the first color.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Color[] Palette = new Color[12]
	{
		Color.Red,
		Color.Green,
		Color.Blue,
		Color.Yellow,
		Color.Purple,
		Color.Olive,
		Color.Navy,
		Color.Aqua,
		Color.Lime,
		Color.Maroon,
		Color.Teal,
		Color.Fuchsia
	};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected string[] Labels;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Font LabelFont;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected Color BorderColor = ColorPalette.WindowTextColor;

	/// <summary>
	/// Per-slice explode fractions. BuildSlices stops advancing at the last entry, so the default
	/// single zero leaves no slice exploded and a one-entry array from SetExplode applies to every
	/// slice.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float[] ExplodeOffsets = new float[1];

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected BorderStyle Border;

	/// <summary>
	/// Passed to each slice as its pattern argument.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected LabelMode3 LabelMode = LabelMode3.afht;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected float ShadowDepth = 1f;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected bool AutoFit = true;

	/// <summary>
	/// Index of the value built through the shaded CreateSlice overload without a data node; -1
	/// matches no value.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected int SelectedIndex = -1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	protected PieChart()
	{
	}

	/// <summary>
	/// Only stores geometry and values; no slices exist until LoadModel or BuildSlices runs, so
	/// drawing, label and hit-test calls before then meet a null Slices.
	/// </summary>
	public PieChart(float x, float y, float width, float height, double[] values)
		: this()
	{
		OriginX = x;
		OriginY = y;
		Width = width;
		Height = height;
		SetValues(values);
	}

	public PieChart(float x, float y, float width, float height, double[] values, float holeSize)
		: this(x, y, width, height, values)
	{
		HoleSize = holeSize;
	}

	public PieChart(float x, float y, float width, float height, double[] values, Color[] palette, float holeSize)
		: this(x, y, width, height, values, holeSize)
	{
		Palette = palette;
	}

	/// <summary>
	/// Delegates to the bounds-based overload with the hole size, then replaces the default
	/// palette.
	/// </summary>
	public PieChart(RectangleF bounds, double[] values, Color[] palette, float holeSize)
		: this(bounds, values, holeSize)
	{
		Palette = palette;
	}

	public PieChart(float x, float y, float width, float height, double[] values, Color[] palette, float holeSize, string[] labels)
		: this(x, y, width, height, values, palette, holeSize)
	{
		Labels = labels;
	}

	public PieChart(float x, float y, float width, float height, double[] values, Color[] palette, float holeSize, string[] labels, DataPointCollection series)
		: this(x, y, width, height, values, palette, holeSize, labels)
	{
		Series = series;
	}

	public PieChart(float x, float y, float width, float height, double[] values, float holeSize, string[] labels)
		: this(x, y, width, height, values, holeSize)
	{
		Labels = labels;
	}

	/// <summary>
	/// Disposes the slices and marks the chart disposed; a second call does nothing because
	/// DisposeSlices checks the flag.
	/// </summary>
	public void Dispose()
	{
		DisposeSlices(disposing: true);
		GC.SuppressFinalize(this);
	}

	public void Release()
	{
		Dispose();
	}

	/// <summary>
	/// With disposing false only the flag is set and the slices are left alone; either way every
	/// later call returns at once.
	/// </summary>
	protected void DisposeSlices(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && Slices != null)
			{
				Slice2[] slices = Slices;
				foreach (Slice2 slice in slices)
				{
					slice.Dispose();
				}
			}
			disposed = true;
		}
	}

	/// <summary>
	/// Returns the field itself, so callers see the same array, and a later BuildSlices replaces it
	/// rather than changing it.
	/// </summary>
	internal Slice2[] GetSlices()
	{
		return Slices;
	}

	public double[] GetValues()
	{
		return Values;
	}

	/// <summary>
	/// Stores the array only; slices reflect new values after the next BuildSlices.
	/// </summary>
	public void SetValues(double[] values)
	{
		Values = values;
	}

	public DataPointCollection GetSeries()
	{
		return Series;
	}

	public void SetSeries(DataPointCollection series)
	{
		Series = series;
	}

	public void SetPalette(Color[] palette)
	{
		Palette = palette;
	}

	public void SetLabels(string[] labels)
	{
		Labels = labels;
	}

	public Font GetLabelFont()
	{
		return LabelFont;
	}

	public void SetLabelFont(Font font)
	{
		LabelFont = font;
	}

	public Color GetBorderColor()
	{
		return BorderColor;
	}

	public void SetBorderColor(Color color)
	{
		BorderColor = color;
	}

	public void SetLabelMode(LabelMode3 mode)
	{
		LabelMode = mode;
	}

	public void SetShadowDepth(float depth)
	{
		ShadowDepth = depth;
	}

	public void SetHoleSize(float holeSize)
	{
		HoleSize = holeSize;
	}

	/// <summary>
	/// Replaces all offsets with one entry, which BuildSlices then uses for every slice.
	/// </summary>
	public void SetExplode(float offset)
	{
		ExplodeOffsets = new float[1] { offset };
	}

	public void SetExplodeOffsets(float[] offsets)
	{
		ExplodeOffsets = offsets;
	}

	public void SetSize(SizeF size)
	{
		Width = size.Width;
		Height = size.Height;
	}

	public float GetWidth()
	{
		return Width;
	}

	public void SetWidth(float width)
	{
		Width = width;
	}

	public float GetHeight()
	{
		return Height;
	}

	public void SetHeight(float height)
	{
		Height = height;
	}

	public float GetY()
	{
		return OriginY;
	}

	/// <summary>
	/// Bottom and right are origin plus size; GetLeft and GetTop return the same fields as GetX and
	/// GetY.
	/// </summary>
	public float GetBottom()
	{
		return OriginY + Height;
	}

	public float GetX()
	{
		return OriginX;
	}

	public float GetRight()
	{
		return OriginX + Width;
	}

	public float GetLeft()
	{
		return OriginX;
	}

	public void SetX(float x)
	{
		OriginX = x;
	}

	public float GetTop()
	{
		return OriginY;
	}

	public void SetY(float y)
	{
		OriginY = y;
	}

	public void SetBorder(BorderStyle border)
	{
		Border = border;
	}

	public void SetAutoFit(bool autoFit)
	{
		AutoFit = autoFit;
	}

	/// <summary>
	/// Normalizes into [0, 360): -90 gives -90 % 360 = -90, then adding 360 gives 270; 450 gives
	/// 90.
	/// </summary>
	public void SetStartAngle(float angle)
	{
		StartAngle = angle % 360f;
		if (StartAngle < 0f)
		{
			StartAngle += 360f;
		}
	}

	public void SetSelectedIndex(int index)
	{
		SelectedIndex = index;
	}

	internal void LoadModel(Series series)
	{
		DataPointCollection points = series.knl();
		// The series angle is shifted back by 90 degrees before normalization, so an addg() of 0
		// becomes 270.
		SetStartAngle(series.kmm().addg() - 90);
		float[] offsets = new float[points.Count];
		for (int i = 0; i < points.Count; i++)
		{
			// Explode values are scaled from hundredths, so 25 becomes an offset fraction of 0.25.
			offsets[i] = (float)points[i].bnsd() / 100f;
		}
		SetExplodeOffsets(offsets);
		DataLabel2 label = series.kmn();
		LabelFont = label.atob().akvu();
		SetBorderColor(label.atob().akvx());
		// Slices are built only after the explode offsets are set, since BuildSlices reads them.
		BuildSlices();
		// When AutoFit is on, the union of the slices' baxg() rectangles is stretched back into
		// the chart's own width and height.
		if (AutoFit)
		{
			RectangleF bounds = GetBounds();
			FitToBounds(bounds);
		}
	}

	/// <summary>
	/// Each of the three sections saves the canvas state from lpx, sets a smoothing mode, paints
	/// and restores the state, so later drawing keeps the canvas settings. Shadows are
	/// anti-aliased; faces use default smoothing when there is a hole and anti-aliasing otherwise,
	/// and outlines are painted last in the anti-aliased section.
	/// </summary>
	public void Draw(Canvas canvas)
	{
		GraphicsState gstate = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, clearPath: true);
		PaintShadows(canvas);
		canvas.lpn(gstate);
		GraphicsState gstate2 = canvas.lpx();
		canvas.lpn(SmoothingMode.Default, clearPath: true);
		// Exactly one of this and the next guarded call runs, so faces are painted once per Draw.
		if (HoleSize > 0f)
		{
			PaintSlices(canvas);
		}
		canvas.lpn(gstate2);
		GraphicsState gstate3 = canvas.lpx();
		canvas.lpn(SmoothingMode.AntiAlias, clearPath: true);
		if (!(HoleSize > 0f))
		{
			PaintSlices(canvas);
		}
		PaintOutlines(canvas);
		canvas.lpn(gstate3);
	}

	/// <summary>
	/// Adds every key whose value equals the given fraction, skipping keys already in the list, so
	/// equal fractions from different points are picked up together.
	/// </summary>
	private static void CollectKeysWithValue(Hashtable table, double value, ArrayList keys)
	{
		IDictionaryEnumerator enumerator = table.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// Exact equality works because TryRoundPercentages rounds each fraction to nine places
			// before storing it.
			if ((double)enumerator.Value == value)
			{
				int key = (int)enumerator.Key;
				if (!keys.Contains(key))
				{
					keys.Add(key);
				}
			}
		}
	}

	/// <summary>
	/// Tries to make the displayed percentages add to 100 by nudging chosen labels' atnv by 0.005
	/// up or down. Returns false when the values sum to zero or a label fails the format check, so
	/// the caller uses AdjustPercentages instead. Example: three equal values give 33.33 each, the
	/// rounded sum is 99 and one point is missing; all three share the fraction 0.333333333, all
	/// three keys are collected and sorted, and only index 0 gets +0.005.
	/// </summary>
	private static bool TryRoundPercentages(DataPointCollection points)
	{
		double total = 0.0;
		int i = 0;
		for (int count = points.Count; i < count; i++)
		{
			total += Math.Abs(points[i].bnrv());
		}
		// A zero total would divide by zero in the percent step, so the method gives up.
		if (total == 0.0)
		{
			return false;
		}
		int roundedSum = 0;
		Hashtable fractions = new Hashtable();
		int j = 0;
		for (int count2 = points.Count; j < count2; j++)
		{
			DataLabel2 label = points.aqjd(j).GetLineFormat();
			// A label passes when ajdw() is true, or when ajdv() is empty or equals the pooled
			// string; any other label aborts the whole rounding.
			if (!label.ajdw() && !(label.ajdv() == string.Empty) && !(label.ajdv() == StringPool.Lookup(-187747833)))
			{
				return false;
			}
			double percent = Math.Abs(points[j].bnrv()) / total * 100.0;
			// A nudge left from an earlier call is included, so rounding sees the value as last
			// adjusted.
			percent += label.atnv;
			// Adding 0.5 then truncating rounds half up for positive percents: 33.5 counts as 34.
			roundedSum += (int)(percent + 0.5);
			double fraction = percent - (double)(int)percent;
			// Rounding to nine places keeps tiny floating errors from making equal fractions
			// compare unequal in CollectKeysWithValue.
			fraction = Math.Round(fraction, 9);
			if (fraction > 0.0)
			{
				fractions.Add(j, fraction);
			}
		}
		// Positive when rounding lost points (a sum of 99 gives 1), negative when it gained them
		// (101 gives -1).
		int missing = 100 - roundedSum;
		ArrayList sortedFractions = new ArrayList(fractions.Values);
		sortedFractions.Sort();
		// Rounded-down values are raised: candidates are scanned from the largest fraction down,
		// skipping fractions above 0.5, which already rounded up.
		if (missing > 0)
		{
			ArrayList raised = new ArrayList();
			for (int k = 0; k < sortedFractions.Count; k++)
			{
				double candidate = (double)sortedFractions[sortedFractions.Count - (k + 1)];
				if (!(candidate > 0.5))
				{
					CollectKeysWithValue(fractions, candidate, raised);
					if (raised.Count >= missing)
					{
						break;
					}
				}
			}
			// If fewer eligible indices exist than points are missing, nothing changes; otherwise
			// the lowest indices among the candidates get the nudge.
			if (raised.Count >= missing)
			{
				raised.Sort();
				for (int k = 0; k < missing; k++)
				{
					int index = (int)raised[k];
					points.aqjd(index).GetLineFormat().atnv = 0.005;
				}
			}
		}
		// Rounded-up values are lowered, scanning fractions from the smallest and skipping those
		// under 0.5. Example: 50.5 and 49.5 round to 51 and 50, sum 101, surplus 1; both fractions
		// are 0.5, both keys are collected and index 0 gets -0.005.
		if (missing < 0)
		{
			int surplus = 0 - missing;
			ArrayList lowered = new ArrayList();
			for (int k = 0; k < sortedFractions.Count; k++)
			{
				double candidate = (double)sortedFractions[k];
				if (!(candidate < 0.5))
				{
					CollectKeysWithValue(fractions, candidate, lowered);
					if (lowered.Count >= surplus)
					{
						break;
					}
				}
			}
			if (lowered.Count >= surplus)
			{
				lowered.Sort();
				for (int k = 0; k < surplus; k++)
				{
					int index = (int)lowered[k];
					points.aqjd(index).GetLineFormat().atnv = -0.005;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Measures, places and draws each eligible data label with the same position rules as
	/// PlaceLabels. It also keeps the placed outside labels so that later ones are pushed away from
	/// them, and it draws leader lines. Slices with no baww() entries, labels whose ajdq() is false
	/// and nodes that IsRenderable accepts are skipped.
	/// </summary>
	public void DrawLabels(Canvas canvas, Series series)
	{
		// When exact rounding is not possible, the renderer's own percentage adjustment runs
		// instead.
		if (!TryRoundPercentages(series.knl()))
		{
			PieChartRenderer2.AdjustPercentages(series.knl());
		}
		ChartArea area = Series.aqje();
		float angle;
		// The total is a plain sum, while each share below uses the node's absolute value; if the
		// values sum to zero, every share is zero.
		double total = 0.0;
		double[] values = Values;
		foreach (double value in values)
		{
			total += value;
		}
		// The bounds of all slice faces, top and lowered copies, give the pie center used to push
		// leader-line end points outward.
		GraphicsPath outlinePath = BuildOutlinePath();
		RectangleF pieBounds = ImageTextHelper.GetPathBounds(outlinePath);
		outlinePath.Dispose();
		ArrayList placedRects = new ArrayList();
		ArrayList anchorPoints = new ArrayList();
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			if (slice == null || slice.baww().Length < 1)
			{
				continue;
			}
			ShapeNode3 node = slice.baxh();
			Series owner = node.GetOwner().aqjd();
			DataLabel2 label = node.GetLineFormat();
			if (!label.ajdq() || PieChartRenderer2.IsRenderable(node))
			{
				continue;
			}
			double share = ((total != 0.0) ? (Math.Abs(node.bnrv()) / total) : 0.0);
			// The label may take 17.5% of area.cdem when aedk() is true and 20% otherwise, and the
			// full area.cden in height.
			float maxLabelWidth = ((!label.atob().auwx().aedk()) ? (area.cdem * 0.2f) : (area.cdem * 0.175f));
			float maxLabelHeight = area.cden;
			SizeF labelSize = PieChartRenderer2.MeasureLabel(canvas, area.addj(), owner.kpe(), node.IndexInOwner(), share, maxLabelWidth, maxLabelHeight, 0.0);
			PointF location = PointF.Empty;
			bool placed = false;
			LabelPosition position = label.ajdi();
			// Repeats only when the default case cannot fit the label; it then switches to the
			// outside position, which always places, so the loop ends after at most two rounds.
			while (!placed)
			{
				switch (position)
				{
				// Centers the label on the point bawn gives at 0.25.
				case LabelPosition.arjl:
					location = slice.bawn(0.25f, out angle);
					location.X -= labelSize.Width / 2f;
					location.Y -= labelSize.Height / 2f;
					placed = true;
					break;
				case LabelPosition.arjn:
					location = slice.bawn(0.485f, out angle);
					OffsetInsideEndLabel(slice, ref location, angle, labelSize);
					placed = true;
					break;
				// Anchors and final rectangles are appended in pairs, so anchorPoints[i] and
				// placedRects[i] describe the same earlier label when OffsetOutsideLabel checks
				// for overlap.
				case LabelPosition.arjo:
				{
					location = slice.bawn(0.5f, out angle);
					anchorPoints.Add(new PointF(location.X, location.Y));
					OffsetOutsideLabel(slice, ref location, angle, labelSize, placedRects, anchorPoints);
					RectangleF placedRect = new RectangleF(location, labelSize);
					placedRects.Add(placedRect);
					placed = true;
					break;
				}
				// The outside location is rounded up to whole units, adjusted by area.adce, stored
				// on the label through auwq and processed by akvv, and the label is then drawn at
				// bebl.
				case LabelPosition.artg:
				{
					location = slice.bawn(0.5f, out angle);
					OffsetOutsideLabel(slice, ref location, angle, labelSize, null, null);
					RectangleF customRect = new RectangleF((float)ExportHelper.CeilingToInt(location.X), (float)ExportHelper.CeilingToInt(location.Y), (float)ExportHelper.CeilingToInt(labelSize.Width), (float)ExportHelper.CeilingToInt(labelSize.Height));
					area.adce(ref customRect);
					label.atob().auwq = ExportHelper.CopyRectangle(Rectangle.Round(customRect));
					label.atob().akvv();
					location = new PointF(label.atob().bebl.X, label.atob().bebl.Y);
					placed = true;
					break;
				}
				// Tries the inside-end spot at 0.47 first, then a rotated search; an empty result
				// from the search means no fitting spot was found.
				default:
				{
					location = slice.bawn(0.47f, out angle);
					OffsetInsideEndLabel(slice, ref location, angle, labelSize);
					if (FitsInsideSlice(canvas, slice, new RectangleF(location, labelSize)))
					{
						placed = true;
						break;
					}
					PointF fitted = FindLabelPosition(canvas, slice, labelSize, angle);
					if (fitted.IsEmpty)
					{
						placed = false;
						position = LabelPosition.arjo;
					}
					else
					{
						location = fitted;
						placed = true;
					}
					break;
				}
				}
			}
			RectangleF labelRect = new RectangleF(location, labelSize);
			area.adce(ref labelRect);
			PieChartRenderer2.DrawLabel(canvas, area, owner.kpe(), node.IndexInOwner(), share, labelRect, 0.0);
			// Leader lines are drawn only when the owning series' koh() is true and the label
			// position is artg or the zero value of LabelPosition.
			if (node.GetOwner().aqjd().koh() && (label.ajdi() == LabelPosition.artg || label.ajdi() == 0))
			{
				// For angles in [0, 180] the anchor is lowered by baxe(), matching the lowered
				// face of the slice.
				PointF sliceAnchor = slice.bawn(0.5f, out angle);
				if (angle >= 0f && angle <= 180f)
				{
					sliceAnchor.Y += slice.baxe();
				}
				DrawLeaderLine(canvas, pieBounds, slice, node.GetOwner().aqjd().koj(), labelRect, sliceAnchor);
			}
		}
	}

	/// <summary>
	/// Moves an outside label off its anchor point. Horizontally, angles in (67.5, 112.5) slide the
	/// label leftward: at 90 the shift is (90 - 67.5) * W / 45 = W/2, so it is centered. In [112.5,
	/// 247.5] it sits fully left, and (247.5, 292.5) slides it back, centered at 270. Vertically,
	/// [0, 180] drops it by baxe(), (180, 225) raises it from H/2 to H, [225, 315] raises it by H,
	/// and (315, 360] eases back from H to H/2.
	/// </summary>
	private void OffsetOutsideLabel(Slice2 slice, ref PointF location, float angle, SizeF labelSize, ArrayList placedRects, ArrayList anchors)
	{
		if ((double)angle > 67.5 && (double)angle < 112.5)
		{
			location.X = (float)((double)location.X - ((double)angle - 67.5) * (double)labelSize.Width / 45.0);
		}
		else if ((double)angle >= 112.5 && (double)angle <= 247.5)
		{
			location.X -= labelSize.Width;
		}
		else if ((double)angle > 247.5 && (double)angle < 292.5)
		{
			location.X = (float)((double)location.X - (double)labelSize.Width + ((double)angle - 247.5) * (double)labelSize.Width / 45.0);
		}
		if (angle >= 0f && angle <= 180f)
		{
			location.Y += slice.baxe();
		}
		else if (angle < 225f && angle > 180f)
		{
			location.Y = (float)((double)location.Y - ((double)angle - 135.0) * (double)labelSize.Height / 90.0);
		}
		else if (angle >= 225f && angle <= 315f)
		{
			location.Y -= labelSize.Height;
		}
		else if (angle > 315f && angle <= 360f)
		{
			location.Y = (float)((double)location.Y - (double)labelSize.Height + ((double)angle - 315.0) * (double)labelSize.Height / 90.0);
		}
		// Only DrawLabels passes the lists; each earlier label is checked in turn and may move
		// this one again.
		if (placedRects != null && placedRects.Count > 0)
		{
			for (int i = 0; i < placedRects.Count; i++)
			{
				RectangleF placedRect = (RectangleF)placedRects[i];
				PointF placedAnchor = (PointF)anchors[i];
				AvoidLabelOverlap(ref placedRect, ref location, angle, labelSize, i, placedAnchor);
			}
		}
	}

	/// <summary>
	/// Leaves the location unchanged unless the candidate overlaps the placed rectangle or its
	/// corner lies between that rectangle and its anchor. Only angles from 180 up to 360 move it;
	/// below 180 nothing changes. placedRect itself is not modified.
	/// </summary>
	private void AvoidLabelOverlap(ref RectangleF placedRect, ref PointF location, float angle, SizeF labelSize, int index, PointF placedAnchor)
	{
		RectangleF candidate = new RectangleF(location, labelSize);
		if (!placedRect.IntersectsWith(candidate) && !IsInsideSpan(placedRect.Location, placedAnchor, candidate))
		{
			return;
		}
		float shiftX = 0f;
		float shiftY = 0f;
		if (!(angle >= 0f) || !(angle < 90f))
		{
			if (!(angle >= 90f) || !(angle < 180f))
			{
				// Example at 200 degrees: shiftX = -42 moves X left by 10 * 42 / 8 = 52.5, and
				// shiftY = -45 moves Y up by 10 * 8 / 45, about 1.8.
				if (angle >= 180f && angle < 266f)
				{
					shiftX = angle - 180f - 62f;
					shiftY = angle - 180f - 65f;
					location.X = location.X + 10f * (shiftX / 8f);
					location.Y = location.Y - 10f * Math.Abs(8f / shiftY);
				}
				else if (angle >= 266f && angle < 269f)
				{
					// Between 266 and 269 degrees the label only moves left by a quarter of its
					// width.
					location.X = location.X - candidate.Width / 4f;
				}
				else if (angle >= 269f && angle < 270f)
				{
					shiftX = angle - 180f - 62f;
					shiftY = angle - 180f - 65f;
					location.X = location.X + 10f * (shiftX / 8f);
					location.Y = location.Y - 10f * Math.Abs(8f / shiftY);
				}
				else if (angle >= 270f && angle < 360f)
				{
					// Example at 300 degrees: shiftX = 2 moves X right by 2.5 and shiftY = 50
					// moves Y down by 1.6; both shifts take absolute values here.
					shiftX = angle - 270f - 28f;
					shiftY = angle - 270f + 20f;
					location.X = location.X + 10f * Math.Abs(shiftX / 8f);
					location.Y = location.Y + 10f * Math.Abs(8f / shiftY);
				}
			}
		}
	}

	/// <summary>
	/// True when a probe point 10 right of and 2 below the rectangle's top-left lies strictly
	/// inside the box spanned by the two points, here an earlier label's corner and its anchor;
	/// points on the edges do not count.
	/// </summary>
	private bool IsInsideSpan(PointF first, PointF second, RectangleF rect)
	{
		bool result = false;
		float maxX = Math.Max(second.X, first.X);
		float minX = Math.Min(second.X, first.X);
		float maxY = Math.Max(second.Y, first.Y);
		float minY = Math.Min(second.Y, first.Y);
		float probeX = rect.Location.X + 10f;
		float probeY = rect.Location.Y + 2f;
		if (probeX > minX && probeX < maxX && probeY > minY && probeY < maxY)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Pulls an inside-end label back from its point, mirroring OffsetOutsideLabel. Horizontally it
	/// is centered at 90 and 270 (a shift of W/2), fully left at or below 67.5 and at or above
	/// 292.5, and unchanged from 112.5 to 247.5. Vertically it is half raised near 0, 180 and 360,
	/// raised by its full height in [22.5, 157.5], and unchanged from 202.5 to 337.5.
	/// </summary>
	private void OffsetInsideEndLabel(Slice2 slice, ref PointF location, float angle, SizeF labelSize)
	{
		if ((double)angle > 67.5 && (double)angle < 112.5)
		{
			location.X = (float)((double)location.X - (112.5 - (double)angle) * (double)labelSize.Width / 45.0);
		}
		else if ((double)angle > 247.5 && (double)angle < 292.5)
		{
			location.X = (float)((double)location.X - ((double)angle - 247.5) * (double)labelSize.Width / 45.0);
		}
		else if ((double)angle <= 67.5 || (double)angle >= 292.5)
		{
			location.X -= labelSize.Width;
		}
		if ((double)angle < 22.5)
		{
			// At 0 degrees the rise is H/2, growing to H/2 + 22.5 * H / 45 = H at the 22.5
			// boundary, so it meets the next band smoothly.
			location.Y = (float)((double)location.Y - (double)labelSize.Height / 2.0 - (double)angle * (double)labelSize.Height / 45.0);
		}
		else if ((double)angle > 337.5)
		{
			location.Y = (float)((double)location.Y - (double)labelSize.Height / 2.0 + (360.0 - (double)angle) * (double)labelSize.Height / 45.0);
		}
		else if ((double)angle > 157.5 && (double)angle < 202.5)
		{
			location.Y = (float)((double)location.Y - (202.5 - (double)angle) * (double)labelSize.Height / 45.0);
		}
		else if ((double)angle <= 157.5 && (double)angle >= 22.5)
		{
			location.Y -= labelSize.Height;
		}
	}

	/// <summary>
	/// Draws a two-segment line from a label edge via an elbow to the slice anchor, choosing the
	/// edge from where the anchor lies around the label. Nothing is drawn when lineStyle.aedl() is
	/// false or the anchor falls in zone 0. Each attempt draws only when
	/// ChartGeometry.AreSectorsVisible accepts the three points and leaves a pen in pens[0], and
	/// the elbow does not pass the anchor. Corner zones try the side edge first, then the top or
	/// bottom edge.
	/// </summary>
	private void DrawLeaderLine(Canvas canvas, RectangleF pieBounds, Slice2 slice, ChartLineStyle lineStyle, RectangleF labelRect, PointF anchor)
	{
		if (!lineStyle.aedl())
		{
			return;
		}
		RectangleF sliceBounds = slice.baxd();
		// The elbow is 5% of half the slice width: a 200-wide slice gives 100 * 0.05 = 5.
		float elbow = sliceBounds.Width / 2f * 0.05f;
		PointF center = new PointF(pieBounds.X + pieBounds.Width / 2f, pieBounds.Y + pieBounds.Height / 2f);
		// The checked end point is pushed one unit away from the pie center on each axis, while
		// the drawn line still ends at the exact anchor.
		PointF outerAnchor = ExportHelper.ClonePoint(anchor);
		if (anchor.X < center.X)
		{
			outerAnchor.X -= 1f;
		}
		else
		{
			outerAnchor.X += 1f;
		}
		if (anchor.Y < center.Y)
		{
			outerAnchor.Y -= 1f;
		}
		else
		{
			outerAnchor.Y += 1f;
		}
		// Attach points sit a third of the way down the side edges and a third of the way across
		// the top and bottom edges.
		PointF leftPoint = new PointF(labelRect.Left, labelRect.Top + labelRect.Height / 3f);
		PointF topPoint = new PointF(labelRect.Left + labelRect.Width / 3f, labelRect.Top);
		PointF rightPoint = new PointF(labelRect.Right, labelRect.Top + labelRect.Height / 3f);
		PointF bottomPoint = new PointF(labelRect.Left + labelRect.Width / 3f, labelRect.Bottom);
		int zone = GetRelativeZone(anchor, labelRect);
		ArrayList pens = new ArrayList();
		PointF bend = PointF.Empty;
		ArrayList points = new ArrayList();
		switch (zone)
		{
		case 1:
		{
			bend = new PointF(rightPoint.X + elbow, rightPoint.Y);
			points.Clear();
			points.Add(rightPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X <= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(rightPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 2:
		{
			bend = new PointF(rightPoint.X + elbow, rightPoint.Y);
			points.Clear();
			points.Add(rightPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X <= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(rightPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
				break;
			}
			bend = new PointF(bottomPoint.X, bottomPoint.Y + elbow);
			points.Clear();
			points.Add(bottomPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y <= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(bottomPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 3:
		{
			bend = new PointF(bottomPoint.X, bottomPoint.Y + elbow);
			points.Clear();
			points.Add(bottomPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y <= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(bottomPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 4:
		{
			bend = new PointF(leftPoint.X - elbow, leftPoint.Y);
			points.Add(leftPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X >= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(leftPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
				break;
			}
			bend = new PointF(bottomPoint.X, bottomPoint.Y + elbow);
			points.Clear();
			points.Add(bottomPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y <= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(bottomPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 5:
		{
			bend = new PointF(leftPoint.X - elbow, leftPoint.Y);
			points.Clear();
			points.Add(leftPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X >= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(leftPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 6:
		{
			bend = new PointF(leftPoint.X - elbow, leftPoint.Y);
			points.Clear();
			points.Add(leftPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X >= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(leftPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
				break;
			}
			bend = new PointF(topPoint.X, topPoint.Y - elbow);
			points.Clear();
			points.Add(topPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y >= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(topPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 7:
		{
			bend = new PointF(topPoint.X, topPoint.Y - elbow);
			points.Clear();
			points.Add(topPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y >= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(topPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		case 8:
		{
			bend = new PointF(rightPoint.X + elbow, rightPoint.Y);
			points.Clear();
			points.Add(rightPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.X <= anchor.X)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(rightPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
				break;
			}
			bend = new PointF(topPoint.X, topPoint.Y - elbow);
			points.Clear();
			points.Add(topPoint);
			points.Add(bend);
			points.Add(outerAnchor);
			if (ChartGeometry.AreSectorsVisible(canvas, points, lineStyle, Slices, pens) && bend.Y >= anchor.Y)
			{
				GraphicsPath path = new GraphicsPath();
				path.AddLine(topPoint, bend);
				path.AddLine(bend, anchor);
				canvas.lpn((OutlinePen)pens[0], path);
				path.Dispose();
			}
			break;
		}
		}
		// The pen from the last accepted check is disposed once the line, if any, has been drawn.
		if (pens.Count > 0 && pens[0] != null)
		{
			((OutlinePen)pens[0]).Dispose();
		}
	}

	/// <summary>
	/// Classifies where the point lies around the rectangle: 1 right, 2 right and below, 3 below, 4
	/// left and below, 5 left, 6 left and above, 7 above, 8 right and above, and 0 when it is
	/// within both spans. Example: a point at (50, 50) against a rectangle from (0, 0) to (40, 40)
	/// has Right 40 &lt; 50 and Bottom 40 &lt; 50, so it is zone 2.
	/// </summary>
	private int GetRelativeZone(PointF point, RectangleF rect)
	{
		int result = 0;
		if (rect.Right < point.X)
		{
			if (rect.Bottom < point.Y)
			{
				result = 2;
			}
			else if (rect.Top > point.Y)
			{
				result = 8;
			}
			else
			{
				result = 1;
			}
		}
		else if (rect.Left > point.X)
		{
			if (rect.Bottom < point.Y)
			{
				result = 4;
			}
			else if (rect.Top > point.Y)
			{
				result = 6;
			}
			else
			{
				result = 5;
			}
		}
		else if (rect.Bottom < point.Y)
		{
			result = 3;
		}
		else if (rect.Top > point.Y)
		{
			result = 7;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Adds each slice's pie twice, the second shifted down by baxe(), so the path covers both
	/// faces; AddPie takes bawp() as the start angle and bawq() as the sweep. The caller owns and
	/// disposes the path.
	/// </summary>
	private GraphicsPath BuildOutlinePath()
	{
		GraphicsPath path = new GraphicsPath();
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			path.AddPie(slice.baxd().X, slice.baxd().Y, slice.baxd().Width, slice.baxd().Height, slice.bawp(), slice.bawq());
			path.AddPie(slice.baxd().X, slice.baxd().Y + slice.baxe(), slice.baxd().Width, slice.baxd().Height, slice.bawp(), slice.bawq());
		}
		return path;
	}

	/// <summary>
	/// XORs the chart rectangle with the slice pie, which leaves the parts of the rectangle outside
	/// the slice. It intersects that region with the label rectangle and returns what
	/// canvas.lpo().nut reports for it. When the label style's aedd() is aia.aptm or its aedi() is
	/// empty, the test rectangle first shrinks by InitialDepth on every side, so the label may
	/// reach that far past the slice edge.
	/// </summary>
	private bool FitsInsideSlice(Canvas canvas, Slice2 slice, RectangleF labelRect)
	{
		RectangleF testRect = new RectangleF(labelRect.X, labelRect.Y, labelRect.Width, labelRect.Height);
		using (GraphicsPath boundsPath = new GraphicsPath())
		{
			boundsPath.AddRectangle(new RectangleF(OriginX, OriginY, Width, Height));
			GraphicsPath slicePath = new GraphicsPath();
			slicePath.AddPie(slice.baxd().X, slice.baxd().Y, slice.baxd().Width, slice.baxd().Height, slice.bawp(), slice.bawq());
			using (Region region = new Region(boundsPath))
			{
				region.Xor(slicePath);
				slicePath.Dispose();
				if (slice.baxh().GetLineFormat().atob().auwx()
					.aedd() == aia.aptm || slice.baxh().GetLineFormat().atob().auwx()
					.aedi()
					.IsEmpty)
				{
					testRect.Inflate(-PieChartRenderer2.InitialDepth, -PieChartRenderer2.InitialDepth);
				}
				region.Intersect(testRect);
				return canvas.lpo().nut(region);
			}
		}
	}

	/// <summary>
	/// Searches for a rotated spot inside the slice once the inside-end spot fails. Probes rotate
	/// in 0.5-degree steps one way, then the other, each way until the probe's bawu() is half of
	/// bawv() from the original. The first miss after a run of fits returns the label location at
	/// rotation travelled - fitting / 2: fits at 1.0, 1.5 and 2.0 and a miss at 2.5 give 2.5 - 1.5
	/// / 2 = 1.75.
	/// </summary>
	private PointF FindLabelPosition(Canvas canvas, Slice2 slice, SizeF labelSize, float angle)
	{
		float travelled = 0f;
		float fitting = 0f;
		float step = 0.5f;
		Slice2 probe = null;
		// Angles below 90 or in [180, 270) search forward first; the rest search backward first.
		if (angle < 90f || (angle >= 180f && angle < 270f))
		{
			probe = RotateSlice(slice, 0f);
			bool found = false;
			while (probe.bawu() < slice.bawu() + slice.bawv() / 2f)
			{
				probe = RotateSlice(probe, step);
				RectangleF candidate = GetLabelRect(probe, labelSize);
				travelled += step;
				if (FitsInsideSlice(canvas, slice, candidate))
				{
					fitting += step;
					found = true;
				}
				else if (found)
				{
					probe = RotateSlice(slice, 0f);
					// The rotation restarts from the original slice, so the returned spot does not
					// depend on the chain of probes.
					probe = RotateSlice(probe, travelled - fitting / 2f);
					candidate = GetLabelRect(probe, labelSize);
					return candidate.Location;
				}
			}
			probe = RotateSlice(slice, 0f);
			found = false;
			while (probe.bawu() > slice.bawu() - slice.bawv() / 2f)
			{
				probe = RotateSlice(probe, 0f - step);
				RectangleF candidate = GetLabelRect(probe, labelSize);
				travelled -= step;
				if (FitsInsideSlice(canvas, slice, candidate))
				{
					fitting -= step;
					found = true;
				}
				else if (found)
				{
					probe = RotateSlice(slice, 0f);
					probe = RotateSlice(probe, travelled - fitting / 2f);
					candidate = GetLabelRect(probe, labelSize);
					return candidate.Location;
				}
			}
		}
		else
		{
			probe = RotateSlice(slice, 0f);
			bool found = false;
			while (probe.bawu() > slice.bawu() - slice.bawv() / 2f)
			{
				probe = RotateSlice(probe, 0f - step);
				RectangleF candidate = GetLabelRect(probe, labelSize);
				travelled -= step;
				if (FitsInsideSlice(canvas, slice, candidate))
				{
					fitting -= step;
					found = true;
				}
				else if (found)
				{
					probe = RotateSlice(slice, 0f);
					probe = RotateSlice(probe, travelled - fitting / 2f);
					candidate = GetLabelRect(probe, labelSize);
					return candidate.Location;
				}
			}
			probe = RotateSlice(slice, 0f);
			found = false;
			while (probe.bawu() < slice.bawu() + slice.bawv() / 2f)
			{
				probe = RotateSlice(probe, step);
				RectangleF candidate = GetLabelRect(probe, labelSize);
				travelled += step;
				if (FitsInsideSlice(canvas, slice, candidate))
				{
					fitting += step;
					found = true;
				}
				else if (found)
				{
					probe = RotateSlice(slice, 0f);
					probe = RotateSlice(probe, travelled - fitting / 2f);
					candidate = GetLabelRect(probe, labelSize);
					return candidate.Location;
				}
			}
		}
		// Also returned when no run of fits ends in a miss, since only a miss after a fit returns
		// a location.
		return PointF.Empty;
	}

	private Slice2 RotateSlice(Slice2 slice, float degrees)
	{
		return slice.bawo(degrees);
	}

	/// <summary>
	/// Places the rectangle at the bawn point for 0.485, shifted left by its width for angles at or
	/// below 90 or at or above 270 and up by its height for angles in [0, 180].
	/// </summary>
	private RectangleF GetLabelRect(Slice2 slice, SizeF labelSize)
	{
		float angle;
		PointF point = slice.bawn(0.485f, out angle);
		if (angle <= 90f || angle >= 270f)
		{
			point.X -= labelSize.Width;
		}
		if (angle >= 0f && angle <= 180f)
		{
			point.Y -= labelSize.Height;
		}
		return new RectangleF(point, labelSize);
	}

	/// <summary>
	/// Places labels, then resolves collisions among them for up to ten passes. The square passed
	/// to the renderer has its top-left at the center of the bounds and side 2 * radius, where
	/// radius is half the smaller dimension: bounds (0, 0, 300, 200) give Rectangle(150, 100, 200,
	/// 200).
	/// </summary>
	internal void PackLabels(Canvas canvas, ChartArea area, Rectangle bounds, Series series)
	{
		PlaceLabels(canvas, series);
		int centerX = bounds.X + bounds.Width / 2;
		int centerY = bounds.Y + bounds.Height / 2;
		int radius = ((bounds.Width <= bounds.Height) ? (bounds.Width / 2) : (bounds.Height / 2));
		bounds = new Rectangle(centerX, centerY, 2 * radius, 2 * radius);
		PieChartRenderer2.InitializeLeaderPoints(series, radius);
		ArrayList collisions = PieChartRenderer2.FindCollisionsAll(series, bounds);
		for (int pass = 0; pass < 10 && collisions.Count > 0; pass++)
		{
			PieChartRenderer2.PlaceLabelEnds(series, radius, collisions);
			// Collision groups are deep-copied before ResetLabelLayout runs, so ShiftLabelsExcept
			// sees the groups as they stood at the start of the pass.
			ArrayList snapshot = new ArrayList();
			for (int j = 0; j < collisions.Count; j++)
			{
				IntList group = (IntList)collisions[j];
				IntList copy = new IntList();
				for (int k = 0; k < group.GetCount(); k++)
				{
					copy.Add(group[k]);
				}
				snapshot.Add(copy);
			}
			IntList moved = new IntList();
			PieChartRenderer2.ResetLabelLayout(series, collisions, bounds, bounds, moved);
			PieChartRenderer2.ShiftLabelsExcept(series, radius, snapshot, moved);
			collisions = PieChartRenderer2.FindCollisionsAll(series, bounds);
			int remaining = 0;
			foreach (IntList item in collisions)
			{
				remaining += item.GetCount();
			}
			// Stops early when the number of labels ResetLabelLayout moved equals the number still
			// colliding.
			if (moved.GetCount() == remaining)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Computes each eligible label's rectangle and anchor with the same rules as DrawLabels and
	/// stores them on the label instead of drawing. atnf takes the rectangle, atng a copy from
	/// CopyRectangleF, and atnq the anchor, lowered by baxe() for angles in [0, 180]. Unlike
	/// DrawLabels, it runs AdjustPercentages unconditionally.
	/// </summary>
	internal void PlaceLabels(Canvas canvas, Series series)
	{
		PieChartRenderer2.AdjustPercentages(series.knl());
		ChartArea area = Series.aqje();
		float angle;
		double total = 0.0;
		double[] values = Values;
		foreach (double value in values)
		{
			total += value;
		}
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			if (slice == null || slice.baww().Length < 1)
			{
				continue;
			}
			ShapeNode3 node = slice.baxh();
			Series owner = node.GetOwner().aqjd();
			DataLabel2 label = node.GetLineFormat();
			if (!label.ajdq() || PieChartRenderer2.IsRenderable(node))
			{
				continue;
			}
			double share = ((total != 0.0) ? (Math.Abs(node.bnrv()) / total) : 0.0);
			float maxLabelWidth = ((!label.atob().auwx().aedk()) ? (area.cdem * 0.2f) : (area.cdem * 0.175f));
			float maxLabelHeight = area.cden;
			SizeF labelSize = PieChartRenderer2.MeasureLabel(canvas, area.addj(), owner.kpe(), node.IndexInOwner(), share, maxLabelWidth, maxLabelHeight, 0.0);
			PointF location = PointF.Empty;
			bool placed = false;
			LabelPosition position = label.ajdi();
			while (!placed)
			{
				switch (position)
				{
				case LabelPosition.arjl:
					location = slice.bawn(0.25f, out angle);
					location.X -= labelSize.Width / 2f;
					location.Y -= labelSize.Height / 2f;
					placed = true;
					break;
				case LabelPosition.arjn:
					location = slice.bawn(0.485f, out angle);
					OffsetInsideEndLabel(slice, ref location, angle, labelSize);
					placed = true;
					break;
				// Outside labels are placed without the overlap lists DrawLabels uses, so they are
				// not pushed apart here.
				case LabelPosition.arjo:
					location = slice.bawn(0.5f, out angle);
					OffsetOutsideLabel(slice, ref location, angle, labelSize, null, null);
					placed = true;
					break;
				case LabelPosition.artg:
				{
					location = slice.bawn(0.5f, out angle);
					OffsetOutsideLabel(slice, ref location, angle, labelSize, null, null);
					RectangleF customRect = new RectangleF((float)ExportHelper.CeilingToInt(location.X), (float)ExportHelper.CeilingToInt(location.Y), (float)ExportHelper.CeilingToInt(labelSize.Width), (float)ExportHelper.CeilingToInt(labelSize.Height));
					area.adce(ref customRect);
					label.atob().auwq = ExportHelper.CopyRectangle(Rectangle.Round(customRect));
					label.atob().akvv();
					location = new PointF(label.atob().bebl.X, label.atob().bebl.Y);
					placed = true;
					break;
				}
				default:
				{
					location = slice.bawn(0.47f, out angle);
					OffsetInsideEndLabel(slice, ref location, angle, labelSize);
					if (FitsInsideSlice(canvas, slice, new RectangleF(location, labelSize)))
					{
						placed = true;
						break;
					}
					PointF fitted = FindLabelPosition(canvas, slice, labelSize, angle);
					if (fitted.IsEmpty)
					{
						placed = false;
						position = LabelPosition.arjo;
					}
					else
					{
						location = fitted;
						placed = true;
					}
					break;
				}
				}
			}
			RectangleF labelRect = new RectangleF(location, labelSize);
			area.adce(ref labelRect);
			label.atnf = labelRect;
			label.atng = ExportHelper.CopyRectangleF(labelRect);
			PointF sliceAnchor = slice.bawn(0.5f, out angle);
			if (angle >= 0f && angle <= 180f)
			{
				sliceAnchor.Y += slice.baxe();
			}
			label.atnq = sliceAnchor;
		}
	}

	/// <summary>
	/// Returns the value index of the slice under the point, or -1. It first asks each slice's
	/// baws(point). Then it walks a copy of the order, with the first slice split by bawq(270f),
	/// from both ends. That walk compares the front's (bawt() + 90) % 360 with 270 minus the back's
	/// bawp() and keeps the last bawp(point) match. Failing that, it scans from the bottom slice
	/// forward with bawq(point) and backward with bawr(point), then asks each slice's bawt(point).
	/// </summary>
	public int HitTest(PointF point)
	{
		for (int i = 0; i < Slices.Length; i++)
		{
			if (Slices[i].baws(point))
			{
				return (int)SliceIndices[i];
			}
		}
		ArrayList ordered = new ArrayList();
		ordered.AddRange(Slices);
		// When the split yields two parts, the second replaces the first slice and the first, if
		// its sweep is positive, goes to the end; that extra entry is why the index is taken
		// modulo below.
		Slice2[] parts = Slices[0].bawq(270f);
		if (parts.Length > 1)
		{
			ordered[0] = parts[1];
			if (parts[0].bawq() > 0f)
			{
				ordered.Add(parts[0]);
			}
		}
		Slice2[] candidates = new Slice2[ordered.Count];
		ordered.CopyTo(candidates);
		int hit = -1;
		int front = 0;
		int back = candidates.Length - 1;
		while (front <= back)
		{
			Slice2 backSlice = candidates[back];
			float backAngle = 270f - backSlice.bawp();
			Slice2 frontSlice = candidates[front];
			if ((frontSlice.bawt() + 90f) % 360f < backAngle)
			{
				if (frontSlice.bawp(point))
				{
					hit = front;
				}
				front++;
			}
			else
			{
				if (backSlice.bawp(point))
				{
					hit = back;
				}
				back--;
			}
		}
		if (hit < 0)
		{
			int start = FindBottomSliceIndex(candidates);
			for (int k = start; k < candidates.Length; k++)
			{
				if (candidates[k].bawq(point))
				{
					hit = k;
					break;
				}
			}
			if (hit < 0)
			{
				for (int k = start; k >= 0; k--)
				{
					if (candidates[k].bawr(point))
					{
						hit = k;
						break;
					}
				}
			}
		}
		if (hit < 0)
		{
			for (int i = 0; i < Slices.Length; i++)
			{
				if (Slices[i].bawt(point))
				{
					return (int)SliceIndices[i];
				}
			}
		}
		if (hit > -1)
		{
			// An index past the original slices, such as 5 with five slices, wraps to 0, the slice
			// that was split.
			hit %= SliceIndices.Count;
			return (int)SliceIndices[hit];
		}
		return -1;
	}

	/// <summary>
	/// Finds the first slice whose span from bawp() to bawp() + bawq() covers 90 degrees, or covers
	/// 450 when it wraps past 360; -1 when none does. Example: start 60 and sweep 45 span 60 to 105
	/// and cover 90.
	/// </summary>
	private int FindBottomSliceIndex(Slice2[] slices)
	{
		for (int i = 0; i < slices.Length; i++)
		{
			Slice2 slice = slices[i];
			if ((slice.bawp() <= 90f && slice.bawp() + slice.bawq() >= 90f) || (slice.bawp() + slice.bawq() > 360f && slice.bawp() <= 450f && slice.bawp() + slice.bawq() >= 450f))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Unions the baxg() rectangles of all slices; Slices must hold at least one slice.
	/// </summary>
	protected RectangleF GetBounds()
	{
		RectangleF result = Slices[0].baxg();
		for (int i = 1; i < Slices.Length; i++)
		{
			result = RectangleF.Union(result, Slices[i].baxg());
		}
		return result;
	}

	/// <summary>
	/// Scales each slice's baxd() size and its baxe() by the ratio of chart size to bounds, and
	/// moves its position by the bounds' offset from the origin without scaling it. Example: Width
	/// 200 and a bounds width of 250 give scaleX 0.8, so a 250-wide slice becomes 200 wide. The
	/// results go to each slice through bawo.
	/// </summary>
	protected void FitToBounds(RectangleF bounds)
	{
		float scaleX = Width / bounds.Width;
		float scaleY = Height / bounds.Height;
		float shiftX = bounds.X - OriginX;
		float shiftY = bounds.Y - OriginY;
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			float x = slice.baxd().X - shiftX;
			float y = slice.baxd().Y - shiftY;
			float width = slice.baxd().Width * scaleX;
			float height = slice.baxd().Height * scaleY;
			float depth = slice.baxe() * scaleY;
			slice.bawo(x, y, width, height, depth);
		}
	}

	/// <summary>
	/// The largest explode offset among entries that have a matching value; 0 when none is
	/// positive.
	/// </summary>
	protected float GetMaxExplode()
	{
		float result = 0f;
		for (int i = 0; i < ExplodeOffsets.Length && i < Values.Length; i++)
		{
			if (ExplodeOffsets[i] > result)
			{
				result = ExplodeOffsets[i];
			}
		}
		return result;
	}

	/// <summary>
	/// Shrinks the chart so the most exploded slice still fits and removes the hole's share of the
	/// height. Example: 200 x 100 with max explode 0.25 and HoleSize 0.2 gives 200 / 1.25 = 160
	/// wide and 100 / 1.25 * 0.8 = 64 high.
	/// </summary>
	protected SizeF GetInnerSize()
	{
		float width = Width / (1f + GetMaxExplode());
		float height = Height / (1f + GetMaxExplode()) * (1f - HoleSize);
		return new SizeF(width, height);
	}

	/// <summary>
	/// The room taken by the largest explode: with the sizes above, 160 * 0.25 = 40 and 64 * 0.25 =
	/// 16; BuildSlices offsets each slice by half of it.
	/// </summary>
	protected SizeF GetExplodedSize()
	{
		float maxExplode = GetMaxExplode();
		SizeF innerSize = GetInnerSize();
		float width = innerSize.Width * maxExplode;
		innerSize = GetInnerSize();
		float height = innerSize.Height * maxExplode;
		return new SizeF(width, height);
	}

	/// <summary>
	/// With the example above, 100 / 1.25 * 0.2 = 16; BuildSlices passes this as each slice's depth
	/// argument.
	/// </summary>
	protected float GetRadius()
	{
		return Height / (1f + GetMaxExplode()) * HoleSize;
	}

	/// <summary>
	/// Turns Values into slices: each takes value / total * 360 degrees from the running angle,
	/// with explode offset, color and label from the parallel arrays. The slice crossing 270
	/// degrees and all slices after it are inserted at the front in order, and earlier ones stay
	/// behind them. Example: values A, B, C, D with C crossing give order C, D, A, B and
	/// SliceIndices 2, 3, 0, 1. Labels needs an entry for each value.
	/// </summary>
	protected void BuildSlices()
	{
		double total = 0.0;
		double[] values = Values;
		foreach (double value in values)
		{
			total += value;
		}
		int lastOffsetIndex = ExplodeOffsets.Length - 1;
		GetMaxExplode();
		SizeF innerSize = GetInnerSize();
		SizeF explodedSize = GetExplodedSize();
		ArrayList ordered = new ArrayList();
		SliceIndices.Clear();
		int colorIndex = 0;
		int insertIndex = -1;
		int offsetIndex = 0;
		double angle = StartAngle;
		for (int i = 0; i < Values.Length; i++)
		{
			double sweep = Values[i] / total * 360.0;
			// A positive fraction becomes an x and y shift along the slice's middle angle; zero
			// leaves both shifts at zero.
			float offsetX = ExplodeOffsets[offsetIndex];
			float offsetY = ExplodeOffsets[offsetIndex];
			if (offsetX > 0f)
			{
				SizeF offset = GetSliceOffset((float)(angle + sweep / 2.0), ExplodeOffsets[offsetIndex]);
				offsetX = offset.Width;
				offsetY = offset.Height;
			}
			Slice2 slice;
			// The selected value uses the overload that shades its color and attaches no data
			// node; the others get their series node when one exists at that index.
			if (i == SelectedIndex)
			{
				slice = CreateSlice(OriginX + explodedSize.Width / 2f + offsetX, OriginY + explodedSize.Height / 2f + offsetY, innerSize.Width, innerSize.Height, GetRadius(), (float)(angle % 360.0), (float)sweep, Palette[colorIndex], Border, LabelMode, ShadowDepth);
			}
			else
			{
				ShapeNode3 node = (Series != null && i < Series.Count) ? Series.aqjd(i) : null;
				slice = CreateSlice(OriginX + explodedSize.Width / 2f + offsetX, OriginY + explodedSize.Height / 2f + offsetY, innerSize.Width, innerSize.Height, GetRadius(), (float)(angle % 360.0), (float)sweep, Palette[colorIndex], Border, LabelMode, ShadowDepth, node);
			}
			slice.bawo(Labels[i]);
			// Once insertIndex is set, each later slice is inserted right after the previous one.
			// The last test catches a slice starting at or after 270 whose span reaches 270 on the
			// next turn, past 630.
			if (insertIndex > -1 || (angle <= 270.0 && angle + sweep > 270.0) || (angle >= 270.0 && angle + sweep > 630.0))
			{
				insertIndex++;
				ordered.Insert(insertIndex, slice);
				SliceIndices.Insert(insertIndex, i);
			}
			else
			{
				ordered.Add(slice);
				SliceIndices.Add(i);
			}
			// The offset index stops at the last entry, so a shorter ExplodeOffsets array repeats
			// its final value.
			if (offsetIndex < lastOffsetIndex)
			{
				offsetIndex++;
			}
			colorIndex++;
			if (colorIndex >= Palette.Length)
			{
				colorIndex = 0;
			}
			// The running angle wraps only once it exceeds 360, so it can sit at exactly 360.
			angle += sweep;
			if (angle > 360.0)
			{
				angle -= 360.0;
			}
		}
		Slices = new Slice2[ordered.Count];
		for (int j = 0; j < ordered.Count; j++)
		{
			Slices.SetValue((Slice2)ordered[j], j);
		}
	}

	/// <summary>
	/// Builds a slice carrying the data node; the start angle is reduced mod 360 again here.
	/// </summary>
	protected Slice2 CreateSlice(float x, float y, float width, float height, float depth, float startAngle, float sweepAngle, Color color, BorderStyle border, LabelMode3 pattern, float shadowDepth, ShapeNode3 node)
	{
		return new Slice2(x, y, width, height, depth, startAngle % 360f, sweepAngle, color, border, pattern, shadowDepth, node);
	}

	/// <summary>
	/// Shades the color by ColorShader.brly and creates the slice without a data node.
	/// </summary>
	protected Slice2 CreateSlice(float x, float y, float width, float height, float depth, float startAngle, float sweepAngle, Color color, BorderStyle border, LabelMode3 pattern, float shadowDepth)
	{
		Color shaded = ColorShader.ShadeColor(color, ColorShader.brly);
		return new Slice2(x, y, width, height, depth, startAngle % 360f, sweepAngle, shaded, border, pattern, shadowDepth);
	}

	/// <summary>
	/// Example: inner width 160, explode 0.25 and angle 0 give 160 * 0.25 / 2 * cos 0 = 20 across
	/// and 0 down; at 90 degrees the shift is all vertical.
	/// </summary>
	protected SizeF GetSliceOffset(float angle, float explode)
	{
		if (explode == 0f)
		{
			return SizeF.Empty;
		}
		SizeF innerSize = GetInnerSize();
		float width = (float)((double)innerSize.Width * (double)explode / 2.0 * Math.Cos((double)angle * Math.PI / 180.0));
		innerSize = GetInnerSize();
		float height = (float)((double)innerSize.Height * (double)explode / 2.0 * Math.Sin((double)angle * Math.PI / 180.0));
		return new SizeF(width, height);
	}

	/// <summary>
	/// Paints faces from a copy of Slices whose first entry is the slice crossing 270 degrees,
	/// which may be split. Starting in (90, 270] and ending past 450 splits it with bawq(0f),
	/// inserting the second part after it. Starting past 270 and ending past 450, or before 90 and
	/// ending past 270, splits with bawq(180f), sending the first part to the end. Zero-sweep parts
	/// are dropped. The first entry is painted, both ends are walked inward, and the last remaining
	/// entry is painted.
	/// </summary>
	protected void PaintSlices(Canvas canvas)
	{
		ArrayList ordered = new ArrayList();
		for (int i = 0; i < Slices.Length; i++)
		{
			ordered.Add(Slices[i]);
		}
		if ((double)Slices[0].bawp() > 90.0 && (double)Slices[0].bawp() <= 270.0 && (double)(Slices[0].bawp() + Slices[0].bawq()) > 450.0)
		{
			Slice2[] parts = ((Slice2)ordered[0]).bawq(0f);
			ordered[0] = parts[0];
			if (parts[1].bawq() > 0f)
			{
				ordered.Insert(1, parts[1]);
			}
		}
		else if (((double)Slices[0].bawp() > 270.0 && (double)(Slices[0].bawp() + Slices[0].bawq()) > 450.0) || ((double)Slices[0].bawp() < 90.0 && (double)(Slices[0].bawp() + Slices[0].bawq()) > 270.0))
		{
			Slice2[] parts = ((Slice2)ordered[0]).bawq(180f);
			ordered[0] = parts[1];
			if (parts[0].bawq() > 0f)
			{
				ordered.Add(parts[0]);
			}
		}
		((Slice2)ordered[0]).baws(canvas);
		int front = 1;
		int back = ordered.Count - 1;
		while (front < back)
		{
			Slice2 backSlice = (Slice2)ordered[back];
			float backAngle = backSlice.bawp() - 90f;
			if ((double)backAngle > 180.0 || (double)backAngle < 0.0)
			{
				backAngle = 0f;
			}
			Slice2 frontSlice = (Slice2)ordered[front];
			float frontAngle = (450f - frontSlice.bawt()) % 360f;
			if ((double)frontAngle > 180.0 || (double)frontAngle < 0.0)
			{
				frontAngle = 0f;
			}
			// Angles outside [0, 180] were clamped to 0 and ties go to the front, so a clamped
			// back slice waits until the front side reaches it. Example: front 120 and back 40
			// paint the front slice and advance front.
			if ((double)frontAngle >= (double)backAngle)
			{
				frontSlice.baws(canvas);
				front++;
			}
			else if ((double)frontAngle < (double)backAngle)
			{
				backSlice.baws(canvas);
				back--;
			}
		}
		((Slice2)ordered[back]).baws(canvas);
	}

	/// <summary>
	/// Paints each slice's shadow through bawu(canvas) in stored order, before any face.
	/// </summary>
	protected void PaintShadows(Canvas canvas)
	{
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			slice.bawu(canvas);
		}
	}

	/// <summary>
	/// Outlines are drawn last, over all faces, in stored order.
	/// </summary>
	protected void PaintOutlines(Canvas canvas)
	{
		Slice2[] slices = Slices;
		foreach (Slice2 slice in slices)
		{
			slice.bawv(canvas);
		}
	}
}
