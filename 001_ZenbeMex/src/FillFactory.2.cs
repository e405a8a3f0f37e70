/// <summary>
/// Builds a gradient or pattern fill from a shape's fill settings. The constructor copies the fill
/// depth into focus and reads two opacity values from shape properties. Create sets the word-art
/// flag and then calls Build. Build picks the geometry first. NormalizeFocus then sets reversed,
/// and UpdateOpacityOrder derives swapOpacity from it. BuildStops then fills the shared
/// GradientStops list with the start stop, an optional middle stop, the end stop and any custom
/// stops. ApplyOpacities adds alpha transforms stop by stop through ComputeStop, and Build ends by
/// turning the brush angle into the fill rotation.
/// </summary>
internal sealed class FillFactory {
	/// <summary>
	/// Stops are written by key, where key 65536 holds position 1.0 and other keys are positions
	/// times 65536. They are read back in order through GetAt and GetCount.
	/// </summary>
	internal IndexedList2<GradientStop> GradientStops;

	/// <summary>
	/// Starts as the fill depth. After NormalizeFocus it lies in (0, 100], and any value below 100
	/// is the percentage position of the middle stop.
	/// </summary>
	private int focus;

	private readonly ChoiceSetFourteen fillKind;

	private readonly ZenbeMex.Drawing.ShapeBase shape;

	/// <summary>
	/// Set by UpdateOpacityOrder. When true, the start and end opacities trade places in
	/// GetStartOpacity and GetEndOpacity.
	/// </summary>
	private bool swapOpacity;

	/// <summary>
	/// Swaps the foreground and background colours in BuildStops and mirrors custom stop positions
	/// in AddStops.
	/// </summary>
	private bool reversed;

	/// <summary>
	/// Raw property value. ComputeStop compares it with 65536 and converts it with FixedToDouble.
	/// </summary>
	private readonly int foreOpacity;

	private readonly int backOpacity;

	/// <summary>
	/// Assigned only through Create's object initializer, which runs after the constructor but
	/// before Build reads the flag.
	/// </summary>
	private bool isWordArt;

	internal FillFactory(ZenbeMex.Drawing.ShapeBase shapeBase, ChoiceSetFourteen kind)
	{
		shape = shapeBase;
		fillKind = kind;
		reversed = false;
		swapOpacity = false;
		// The cast requires shapeBase to be a Shape, so any other ShapeBase throws
		// InvalidCastException here.
		focus = ((ZenbeMex.Drawing.Shape)shapeBase).GetFill().GetDepth();
		GradientStops = new IndexedList2<GradientStop>();
		foreOpacity = (int)shape.GetShapeProperty(386);
		backOpacity = (int)shape.GetShapeProperty(388);
	}

	internal static GradientFill Create(IShapeFlags source, ChoiceSetFourteen kind)
	{
		return new FillFactory(source.GetShape(), kind)
		{
			isWordArt = source.GetShape().IsWordArt
		}.Build();
	}

	/// <summary>
	/// Returns the running opacity after it advances across the gap from this stop to the next,
	/// with the gap clamped at end. For example, with start 0, end 65536, stops at 0 and 0.5 and
	/// end 1.0, the span is 0.5 and delta is 1.0, so opacity goes from 0 to 0.5. The alpha put on
	/// the stop is the opacity it had on entry, or the fixed value when both opacities are equal.
	/// </summary>
	internal double ComputeStop(double end, double opacity, IndexedList<InvertibleAlphaBrush> alphas, int index)
	{
		// When both opacities equal 65536, no alpha transform is added and the opacity is returned
		// unchanged.
		if (GetStartOpacity() == 65536 && GetEndOpacity() == 65536)
		{
			return opacity;
		}
		GradientStop firstStop = GradientStops[0];
		double range = end - firstStop.GetPosition();
		GradientStop stop = GradientStops.GetAt(index);
		double position = stop.GetPosition();
		double nextPosition = ((index < GradientStops.GetCount() - 1) ? GradientStops.GetAt(index + 1).GetPosition() : position);
		if (nextPosition > end)
		{
			nextPosition = end;
		}
		double span = System.Math.Abs(nextPosition - position);
		double delta = UnitConverter.FixedToDouble(GetEndOpacity() - GetStartOpacity());
		double stopOpacity = ((GetStartOpacity() == GetEndOpacity()) ? UnitConverter.FixedToDouble(GetStartOpacity()) : opacity);
		opacity += (MathUtil.IsZero(span) ? 0.0 : (delta * span / range));
		// A result that drifts outside [0, 1], beyond the tolerance, snaps to the end opacity. The
		// tolerance keeps floating-point noise from triggering it.
		if ((opacity < 0.0 && !MathUtil.IsZero(opacity)) || (opacity > 1.0 && !MathUtil.AreClose(opacity, 1.0)))
		{
			opacity = UnitConverter.FixedToDouble(GetEndOpacity());
		}
		// Stops whose opacity is close to 1.0 get no alpha transform. Any alpha that is added is
		// also stored under the stop's index so CopyOpacity can reuse it later.
		if (!MathUtil.AreClose(stopOpacity, 1.0))
		{
			InvertibleAlphaBrush alpha = new InvertibleAlphaBrush();
			alpha.SetAlpha(stopOpacity);
			stop.GetColor().GetTransforms().Add(alpha);
			alphas[index] = alpha;
		}
		return opacity;
	}

	private GradientFill Build()
	{
		IBrushStyle brush = ((ZenbeMex.Drawing.Shape)shape).GetFill();
		GradientFill fill = new GradientFill();
		// Center-style kinds never take the word-art pattern branch below.
		bool isCenterShade = fillKind == ChoiceSetFourteen.ShadeCenter || fillKind == ChoiceSetFourteen.ShadeShape;
		bool rotateWithShape = (bool)shape.GetShapeProperty(442);
		// Word art never rotates with the shape, whatever the property says.
		fill.RotateWithShape(!isWordArt && rotateWithShape);
		// ShadeScale always produces a pattern geometry, and only that kind sets the scaled flag.
		// Word art with a non-center kind also gets an unscaled pattern.
		if (fillKind == ChoiceSetFourteen.ShadeScale || (!isCenterShade && isWordArt))
		{
			PatternFill pattern = new PatternFill();
			pattern.SetScaled(fillKind == ChoiceSetFourteen.ShadeScale);
			fill.SetGeometry(pattern);
		}
		else
		{
			GradientFill3 gradient = new GradientFill3();
			object shadeType = shape.GetProperties()[412];
			// Mirroring applies when the shade-type property is Scaled and the fill-to point is
			// not centered, or the kind is ShadeCenter, or the shape is word art.
			bool mirrored = shadeType != null && !IsCentered(shape) && (FillStyle4)shadeType == FillStyle4.Scaled;
			mirrored |= fillKind == ChoiceSetFourteen.ShadeCenter;
			mirrored |= isWordArt;
			gradient.SetStyleValue(mirrored ? ColorMode4.Mirrored : ColorMode4.None);
			// Insets come from spacing and weight. Spacing 0.25 and weight 0.5 give (0.25, 0.5,
			// 0.75, 0.5).
			gradient.SetTransform(new GradientTransform(brush.GetSpacing(), brush.GetWeight(), 1.0 - brush.GetSpacing(), 1.0 - brush.GetWeight()));
			fill.SetGeometry(gradient);
		}
		ColorValue2 foreColor = brush.ForeColor();
		ColorValue2 backColor = ColorConverter.Resolve(brush.BackColor(), (ZenbeMex.Drawing.Shape)shape);
		// Order matters here: UpdateOpacityOrder reads the reversed flag that NormalizeFocus sets,
		// and BuildStops reads both flags.
		NormalizeFocus();
		UpdateOpacityOrder();
		fill.SetStops(BuildStops(foreColor, backColor));
		double angle = brush.GetScale();
		// The % operator keeps the sign of the angle, so -450 becomes -90.
		if (System.Math.Abs(angle) > 360.0)
		{
			angle %= 360.0;
		}
		// When the fill rotates with the shape, the shape's own rotation is not subtracted.
		double shapeRotation = ((!rotateWithShape) ? shape.Rotation : 0.0);
		double rotation;
		if (angle > 0.0 || MathUtil.IsZero(angle))
		{
			double value = 90.0 - angle - shapeRotation;
			// With no shape rotation, angle 30 gives 60, and angle 120 gives 360 - 30 = 330.
			rotation = ((value < 0.0 && !MathUtil.IsZero(value)) ? (360.0 - (angle - 90.0) - shapeRotation) : (90.0 - angle - shapeRotation));
		}
		else
		{
			double value = 90.0 + angle - shapeRotation;
			// With no shape rotation, angle -30 gives 300, and angle -120 gives 120 - 90 = 30.
			rotation = ((value > 0.0 && !MathUtil.IsZero(value)) ? (360.0 - (angle + 90.0) - shapeRotation) : (System.Math.Abs(angle) - 90.0 - shapeRotation));
		}
		fill.Rotation(MathUtil.NormalizeAngle(rotation));
		return fill;
	}

	private void NormalizeFocus()
	{
		reversed = false;
		IBrushStyle brush = ((ZenbeMex.Drawing.Shape)shape).GetFill();
		// A focus outside [-100, 100] becomes 100, which means no middle stop.
		if (focus < -100 || focus > 100)
		{
			focus = 100;
		}
		// Each step of 100 toggles reversed. -50 becomes 50 with reversed set. -100 passes through
		// 0 to 100 and toggles twice, so reversed ends false.
		while (focus <= 0)
		{
			focus += 100;
			reversed = !reversed;
		}
		// A negative brush angle flips the direction again, but only when there is a middle stop.
		if (focus < 100 && brush.GetScale() < 0.0 && !MathUtil.IsZero(brush.GetScale()))
		{
			reversed = !reversed;
		}
	}

	private void UpdateOpacityOrder()
	{
		object shadeType = shape.GetProperties()[412];
		bool isNone = shadeType != null && (FillStyle4)shadeType == FillStyle4.None;
		// Reversed sets the starting value, which is inverted when the shade-type property is
		// None.
		swapOpacity = (isNone ? (!reversed) : reversed);
		// A fill-to point that is not centered flips the order again, except for the ShadeCenter
		// and ShadeScale kinds.
		if (!IsCentered(shape) && fillKind != ChoiceSetFourteen.ShadeCenter && fillKind != ChoiceSetFourteen.ShadeScale)
		{
			swapOpacity = !swapOpacity;
		}
	}

	private static bool IsCentered(ZenbeMex.Drawing.ShapeBase shapeBase)
	{
		int toLeft = (int)shapeBase.GetShapeProperty(397);
		int toTop = (int)shapeBase.GetShapeProperty(398);
		// True only when both fill-to properties equal exactly 32768.
		return 32768 == toLeft && 32768 == toTop;
	}

	private System.Collections.Generic.IList<GradientStop> BuildStops(ColorValue2 foreColor, ColorValue2 backColor)
	{
		GradientStopInfo[] stopInfos = (GradientStopInfo[])shape.GetShapeProperty(407);
		ColorValue2 startColor = (reversed ? backColor : foreColor);
		ColorValue2 middleColor = (reversed ? foreColor : backColor);
		// Below 100 the gradient runs start, middle, start. At 100 it simply runs start to middle.
		ColorValue2 endColor = ((focus < 100) ? startColor : middleColor);
		GradientStops[0] = new GradientStop(0.0, ColorConverter4.FromColor(startColor));
		GradientStops[65536] = new GradientStop(1.0, ColorConverter4.FromColor(endColor));
		// Marks where the opacity ramp in ApplyOpacities ends. It stays 65536 when there is no
		// middle stop.
		int focusKey = 65536;
		if (focus < 100)
		{
			double fraction = (double)focus / 100.0;
			// Focus 50 gives key 32768 and position 0.5.
			int key = MathUtil.Round(fraction * 65536.0);
			GradientStops[key] = new GradientStop(fraction, ColorConverter4.FromColor(middleColor));
			focusKey = key;
		}
		if (stopInfos != null)
		{
			AddStops(stopInfos);
		}
		return ApplyOpacities(focusKey);
	}

	private void AddStops(GradientStopInfo[] stopInfos)
	{
		double fraction = (double)focus / 100.0;
		int focusKey = (int)System.Math.Round(65536.0 * fraction);
		foreach (GradientStopInfo info in stopInfos)
		{
			ColorConverter4 color = ColorConverter4.FromColor(info.Color);
			if (focus < 100)
			{
				// Below 100, each custom stop is placed twice, mirrored around the focus. With
				// focus 50 (focusKey 32768), position 16384 gives startKey 8192 and endKey 32768 +
				// 24576 = 57344.
				int startKey = (int)System.Math.Round((double)info.Position * fraction);
				// When reversed, the position is measured back from the focus key.
				startKey = (reversed ? (focusKey - startKey) : startKey);
				int endKey = (int)System.Math.Round((double)(focusKey - startKey) * (1.0 - fraction) / fraction);
				endKey += focusKey;
				endKey = ((endKey > 65536) ? 65536 : endKey);
				GradientStop endStop = new GradientStop(UnitConverter.FixedToDouble(endKey), color);
				GradientStop startStop = new GradientStop(UnitConverter.FixedToDouble(startKey), color.Copy());
				GradientStops[startKey] = startStop;
				GradientStops[endKey] = endStop;
			}
			else
			{
				// At focus 100 each custom stop is placed once, at 65536 minus its position when
				// reversed.
				int key = (reversed ? (65536 - info.Position) : info.Position);
				GradientStops[key] = new GradientStop(UnitConverter.FixedToDouble(key), color);
			}
		}
		// Only word art that has a middle stop is trimmed, to the first ten stops. The loop
		// removes from the highest index down, so the indexes still to be removed stay valid.
		if (!isWordArt || !(focus < 100) || GradientStops.GetCount() <= 10)
		{
			return;
		}
		for (int i = GradientStops.GetCount() - 1; i > 9; i--)
		{
			GradientStops.RemoveAt(i);
		}
	}

	private System.Collections.Generic.IList<GradientStop> ApplyOpacities(int focusKey)
	{
		System.Collections.Generic.List<GradientStop> stops = new System.Collections.Generic.List<GradientStop>();
		IndexedList<InvertibleAlphaBrush> alphas = new IndexedList<InvertibleAlphaBrush>();
		// The ramp starts at the start opacity and reaches the end opacity at the focus stop.
		double opacity = UnitConverter.FixedToDouble(GetStartOpacity());
		double end = UnitConverter.FixedToDouble(focusKey);
		int lastIndex = -1;
		for (int i = 0; i < GradientStops.GetCount(); i++)
		{
			GradientStop stop = GradientStops.GetAt(i);
			// ComputeStop runs until the ramp reaches the end opacity, for the focus stop, and
			// whenever both opacities are equal. Otherwise each later stop copies the alpha stored
			// one index further back, so the stops past the focus reuse earlier alphas in reverse
			// order.
			if (!MathUtil.AreClose(opacity, UnitConverter.FixedToDouble(GetEndOpacity())) || object.Equals(stop, GradientStops[focusKey]) || backOpacity == foreOpacity)
			{
				opacity = ComputeStop(end, opacity, alphas, i);
				lastIndex = i;
			}
			else
			{
				CopyOpacity(stop, alphas, lastIndex = lastIndex - 1);
			}
			stops.Add(stop);
		}
		return stops;
	}

	private static void CopyOpacity(GradientStop stop, IndexedList<InvertibleAlphaBrush> alphas, int index)
	{
		// Negative indexes and indexes with no stored alpha are skipped, which leaves the stop
		// without a transform.
		if (index >= 0 && alphas.Contains(index))
		{
			InvertibleAlphaBrush alpha = alphas[index];
			// Each stop receives a clone rather than the shared instance.
			stop.GetColor().GetTransforms().Add(alpha.Clone());
		}
	}

	private int GetStartOpacity()
	{
		if (!swapOpacity)
		{
			return foreOpacity;
		}
		return backOpacity;
	}

	private int GetEndOpacity()
	{
		if (!swapOpacity)
		{
			return backOpacity;
		}
		return foreOpacity;
	}
}
