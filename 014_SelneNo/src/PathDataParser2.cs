using System;

/// <summary>
/// Turns path text into elements of the page's path. Each command letter's handler runs only when
/// the next letter or the end of the text arrives. Malformed input throws PathSyntaxException,
/// which Parse swallows, so elements added before the error stay on the page.
/// </summary>
internal sealed class PathDataParser2
{
	/// <summary>
	/// Initializes a new instance of the <see cref="PathDataParser2" /> class.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <param name="page">The page that receives the path elements.</param>
	public PathDataParser2(string value, CachedPage page)
	{
		// Trimmed so whitespace at either end is not collected as parameter text for the last
		// command. A null value throws here.
		this.pathData = value.Trim();
		// A private NumberFormatInfo keeps number parsing independent of the thread culture.
		this.numberFormat.NumberDecimalSeparator = StringDecoder.DecodeString(312690100);
		this.page = page;
	}

	/// <summary>
	/// Parses the path data and adds its elements to the page.
	/// </summary>
	public void Parse()
	{
		char currentChar = '\0';
		int num = 0;
		// EnumStart rather than EnumCommand, so the first letter is not rejected as a command with
		// nothing before it.
		this.SetState(PathDataParser2.ParseState.EnumStart);
		string currentNumberStr = string.Empty;
		PathDataParser2.PathSegment chosenState = null;
		try
		{
			while (num < this.pathData.Length)
			{
				currentChar = this.pathData[num];
				// Digits, signs, '.', ',' and whitespace all go into the current command's
				// parameter text. The handler splits that text into numbers later.
				if (char.IsDigit(currentChar) || currentChar == '+' || currentChar == '-' || currentChar == '.' || currentChar == ',' || char.IsWhiteSpace(currentChar))
				{
					this.SetState(PathDataParser2.ParseState.EnumParameter);
					currentNumberStr += currentChar.ToString();
					num++;
					continue;
				}
				if (currentChar == '\r' || currentChar == '\n')
				{
					this.SetState(PathDataParser2.ParseState.EnumParameter);
					num++;
					continue;
				}
				// Any other character ends the previous command. Its handler runs with the
				// collected text, the text is cleared, and num moves past this letter, which is
				// why the cases below only continue.
				this.FinishSegment(chosenState, ref currentNumberStr, ref num);
				switch (currentChar)
				{
				case 'M':
					// Each new segment keeps a link to the previous one so smooth curves can
					// reflect its reference point.
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumStartMoveTo, delegate(string value, PathDataParser2.PathSegment state)
					{
						// The first pair becomes a PointD2 move; any further pairs become lines
						// from it.
						string[] array = this.SplitPairs(value);
						this.currentX = this.ParseDouble(array[0]);
						this.currentY = this.ParseDouble(array[1]);
						this.subpathStartX = this.currentX;
						this.subpathStartY = this.currentY;
						this.page.GetPath().GetElements().Add(new PointD2(this.currentX, this.currentY));
						if (array.Length > 2)
						{
							this.LineTo(array, 2);
						}
					}, chosenState);
					continue;
				case 'm':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeMoveTo, new PathDataParser2.SegmentAction(this.RelativeMoveTo), chosenState);
					continue;
				case 'L':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumLineTo, new PathDataParser2.SegmentAction(this.LineTo), chosenState);
					continue;
				case 'l':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeLineTo, new PathDataParser2.SegmentAction(this.RelativeLineTo), chosenState);
					continue;
				case 'H':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumHLineTo, new PathDataParser2.SegmentAction(this.HorizontalLineTo), chosenState);
					continue;
				case 'h':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeHLineTo, new PathDataParser2.SegmentAction(this.RelativeHorizontalLineTo), chosenState);
					continue;
				case 'V':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumVLintTo, delegate(string value, PathDataParser2.PathSegment state)
					{
						this.ApplyValues(this.SplitValues(value), new PathDataParser2.CoordinateDispatcher(new PathDataParser2.SingleValueAction(this.SetY), new PathDataParser2.FinishAction(this.AddLinePoint)));
					}, chosenState);
					continue;
				case 'v':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeVLineTo, new PathDataParser2.SegmentAction(this.RelativeVerticalLineTo), chosenState);
					continue;
				case 'C':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumCurveTo, delegate(string value, PathDataParser2.PathSegment state)
					{
						// Each group of six numbers is the first control point, the second control
						// point, then the end point.
						string[] array = this.SplitParameters(value);
						if (array.Length % 6 != 0)
						{
							this.ThrowParameterError();
						}
						double endX = 0.0;
						double endY = 0.0;
						for (int i = 0; i < array.Length; i += 6)
						{
							double item = this.ParseDouble(array[i]);
							double item2 = this.ParseDouble(array[i + 1]);
							endX = this.ParseDouble(array[i + 2]);
							endY = this.ParseDouble(array[i + 3]);
							double item3 = this.ParseDouble(array[i + 4]);
							double item4 = this.ParseDouble(array[i + 5]);
							this.page.GetPath().GetElements().Add(new CoordinatePair(item, item2, endX, endY, item3, item4));
							this.currentX = item3;
							this.currentY = item4;
						}
						// Stores the last curve's second control point, which a following S or s
						// reflects.
						state.SetEnd(endX, endY);
					}, chosenState);
					continue;
				case 'c':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeCurveTo, delegate(string value, PathDataParser2.PathSegment state)
					{
						string[] array = this.SplitParameters(value);
						if (array.Length % 6 != 0)
						{
							this.ThrowParameterError();
						}
						double[] array2 = new double[3];
						double[] array3 = new double[3];
						for (int i = 0; i < array.Length; i += 6)
						{
							// All six offsets in a group are relative to the current point at the
							// start of that group. Example: current (10,10) and offsets 1 2 3 4 5
							// 6 give controls (11,12) and (13,14) and end (15,16).
							double num2 = this.currentX;
							double num3 = this.currentY;
							for (int j = 0; j < 6; j++)
							{
								// Even positions fill x values and odd positions fill y values, in
								// the order first control, second control, end.
								if (j % 2 == 0)
								{
									array2[j / 2] = num2 + this.ParseDouble(array[i + j]);
								}
								else
								{
									array3[(j - 1) / 2] = num3 + this.ParseDouble(array[i + j]);
								}
							}
							this.page.GetPath().GetElements().Add(new CoordinatePair(array2[0], array3[0], array2[1], array3[1], array2[2], array3[2]));
							this.currentX = array2[2];
							this.currentY = array3[2];
						}
						state.SetEnd(array2[1], array3[1]);
					}, chosenState);
					continue;
				case 'Q':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumQuadraticBezierCurveTo, new PathDataParser2.SegmentAction(this.QuadraticCurveTo), chosenState);
					continue;
				case 'q':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeQuadraticBezierCurveTo, new PathDataParser2.SegmentAction(this.RelativeQuadraticCurveTo), chosenState);
					continue;
				case 'S':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumSmoothCurveTo, delegate(string value, PathDataParser2.PathSegment state)
					{
						// Each group of four is the second control point, then the end point. The
						// first control point comes from the previous segment.
						string[] array = this.SplitParameters(value);
						if (array.Length % 4 != 0)
						{
							this.ThrowParameterError();
						}
						double endX = 0.0;
						double endY = 0.0;
						double secondControlPointX;
						double secondControlPointY;
						double firstControlPointX;
						double firstControlPointY;
						// Reflects the previous cubic's reference point about the current point.
						// With no previous segment, or one that is not a cubic, the current point
						// is used instead.
						this.SelectControlPoint(this.currentX, this.currentY, state, this.currentX, this.currentY, new PathDataParser2.CommandPredicate(this.IsCubicCommand), out firstControlPointX, out firstControlPointY);
						for (int i = 0; i < array.Length; i += 4)
						{
							// From the second group on, the first control point reflects the
							// previous group's second control point about the current point.
							if (i > 3)
							{
								firstControlPointX = 2.0 * this.currentX - endX;
								firstControlPointY = 2.0 * this.currentY - endY;
							}
							endX = this.ParseDouble(array[i]);
							endY = this.ParseDouble(array[i + 1]);
							secondControlPointX = this.ParseDouble(array[i + 2]);
							secondControlPointY = this.ParseDouble(array[i + 3]);
							this.page.GetPath().GetElements().Add(new CoordinatePair(firstControlPointX, firstControlPointY, endX, endY, secondControlPointX, secondControlPointY));
							this.currentX = secondControlPointX;
							this.currentY = secondControlPointY;
						}
						state.SetEnd(endX, endY);
					}, chosenState);
					continue;
				case 's':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeSmoothCurveTo, new PathDataParser2.SegmentAction(this.RelativeSmoothCurveTo), chosenState);
					continue;
				case 'T':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumSmoothQuadraticBezierCurveTo, new PathDataParser2.SegmentAction(this.SmoothQuadraticCurveTo), chosenState);
					continue;
				case 't':
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumRelativeSmoothQuadraticBezierCurveTo, new PathDataParser2.SegmentAction(this.RelativeSmoothQuadraticCurveTo), chosenState);
					continue;
				case 'Z':
				case 'z':
					// A close may be followed directly by another letter, and it runs at the end
					// even with no parameters. Numbers after Z are ignored.
					chosenState = new PathDataParser2.PathSegment(PathDataParser2.PathCommandKind.EnumClosePath, new PathDataParser2.SegmentAction(this.ClosePath), chosenState);
					continue;
				case 'A':
				case 'a':
					// Arc parameters are collected and then dropped, because a null segment has no
					// handler. A smooth curve after an arc finds no previous segment. A letter
					// directly after A or a throws and ends parsing.
					chosenState = null;
					continue;
				}
				// Any other character is a syntax error and ends parsing.
				this.ThrowParameterError();
			}
			// Runs the last pending command. It needs parameter text unless it is a close.
			if (chosenState != null && (chosenState.Kind == PathDataParser2.PathCommandKind.EnumClosePath || !string.IsNullOrEmpty(currentNumberStr)))
			{
				chosenState.Handler(currentNumberStr, chosenState);
			}
		}
		catch (PathSyntaxException)
		{
		}
	}

	/// <summary>
	/// Sets the status.
	/// </summary>
	/// <param name="value">The status.</param>
	private void SetState(PathDataParser2.ParseState value)
	{
		this.state = value;
	}

	/// <summary>
	/// Completes the current segment with the collected parameters.
	/// </summary>
	/// <param name="segment">The segment.</param>
	/// <param name="numberStr">The number string.</param>
	/// <param name="index">The index.</param>
	private void FinishSegment(PathDataParser2.PathSegment segment, ref string numberStr, ref int index)
	{
		// Two command letters with nothing between them are an error, except directly after a
		// close. Whitespace between letters counts as parameter text, so in that case the handler
		// raises the error instead.
		if (this.state == PathDataParser2.ParseState.EnumCommand && (segment == null || segment.Kind != PathDataParser2.PathCommandKind.EnumClosePath))
		{
			this.ThrowParameterError();
		}
		if (segment != null)
		{
			segment.Handler(numberStr, segment);
		}
		this.SetState(PathDataParser2.ParseState.EnumCommand);
		numberStr = string.Empty;
		// Skips past the command letter that triggered this call.
		index++;
	}

	/// <summary>
	/// Handles a relative move.
	/// </summary>
	private void RelativeMoveTo(string value, PathDataParser2.PathSegment state)
	{
		// Offsets apply to the current point, which is (0,0) before any command has run.
		string[] array = this.SplitPairs(value);
		double dx = this.ParseDouble(array[0]);
		double dy = this.ParseDouble(array[1]);
		this.currentX += dx;
		this.currentY += dy;
		this.subpathStartX = this.currentX;
		this.subpathStartY = this.currentY;
		this.page.GetPath().GetElements().Add(new PointD2(this.currentX, this.currentY));
		if (array.Length > 2)
		{
			this.RelativeLineTo(array, 2);
		}
	}

	/// <summary>
	/// Handles closing of the path.
	/// </summary>
	private void ClosePath(string value, PathDataParser2.PathSegment state)
	{
		// Adds the current point and then moves the current point back to the start of the subpath.
		this.page.GetPath().GetElements().Add(new Point2D2(this.currentX, this.currentY));
		this.currentX = this.subpathStartX;
		this.currentY = this.subpathStartY;
	}

	/// <summary>
	/// Handles an absolute line.
	/// </summary>
	private void LineTo(string value, PathDataParser2.PathSegment state)
	{
		this.LineTo(this.SplitPairs(value), 0);
	}

	/// <summary>
	/// Handles absolute lines from the specified index.
	/// </summary>
	private void LineTo(string[] arr, int startIndex)
	{
		// Each pair sets the current point and then adds a BarElement there.
		this.ApplyPairs(arr, startIndex, new PathDataParser2.CoordinateDispatcher(new PathDataParser2.PointAction(this.SetPoint), new PathDataParser2.FinishAction(this.AddLinePoint)));
	}

	/// <summary>
	/// Handles a relative line.
	/// </summary>
	private void RelativeLineTo(string value, PathDataParser2.PathSegment state)
	{
		string[] arr = this.SplitPairs(value);
		this.RelativeLineTo(arr, 0);
	}

	/// <summary>
	/// Relatives the l.
	/// </summary>
	/// <param name="arr">The arr.</param>
	/// <param name="startIndex">The start index.</param>
	private void RelativeLineTo(string[] arr, int startIndex)
	{
		// Each pair is an offset from the point the previous pair reached. Example: from (5,5), "1
		// 1 2 0" adds lines to (6,6) and then (8,6).
		this.ApplyPairs(arr, startIndex, new PathDataParser2.CoordinateDispatcher(delegate(double dx, double dy)
		{
			this.currentX += dx;
			this.currentY += dy;
		}, new PathDataParser2.FinishAction(this.AddLinePoint)));
	}

	/// <summary>
	/// Handles an absolute horizontal line.
	/// </summary>
	private void HorizontalLineTo(string value, PathDataParser2.PathSegment state)
	{
		// Every value adds its own line element, and y stays unchanged.
		this.ApplyValues(this.SplitValues(value), new PathDataParser2.CoordinateDispatcher(new PathDataParser2.SingleValueAction(this.SetX), new PathDataParser2.FinishAction(this.AddLinePoint)));
	}

	/// <summary>
	/// Handles a relative horizontal line.
	/// </summary>
	private void RelativeHorizontalLineTo(string value, PathDataParser2.PathSegment state)
	{
		this.ApplyValues(this.SplitValues(value), new PathDataParser2.CoordinateDispatcher(new PathDataParser2.SingleValueAction(this.AddX), new PathDataParser2.FinishAction(this.AddLinePoint)));
	}

	/// <summary>
	/// Handles a relative vertical line.
	/// </summary>
	private void RelativeVerticalLineTo(string value, PathDataParser2.PathSegment state)
	{
		this.ApplyValues(this.SplitValues(value), new PathDataParser2.CoordinateDispatcher(delegate(double dy)
		{
			this.currentY += dy;
		}, new PathDataParser2.FinishAction(this.AddLinePoint)));
	}

	/// <summary>
	/// Adds the line to.
	/// </summary>
	private void AddLinePoint()
	{
		this.page.GetPath().GetElements().Add(new BarElement(this.currentX, this.currentY));
	}

	/// <summary>
	/// Splits the parameter string into single values.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The result</returns>
	private string[] SplitValues(string value)
	{
		value = value.Trim();
		string[] array = this.separatorRegex.Split(value);
		if (array.Length == 0)
		{
			this.ThrowParameterError();
		}
		return array;
	}

	/// <summary>
	/// Gets the pair of values.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>The result.</returns>
	private string[] SplitPairs(string value)
	{
		value = value.Trim();
		string[] array = this.separatorRegex.Split(value);
		// Odd counts are rejected so ApplyPairs can always read a y after each x.
		if (array.Length == 0 || array.Length % 2 != 0)
		{
			this.ThrowParameterError();
		}
		return array;
	}

	/// <summary>
	/// Splits the parameter string into values.
	/// </summary>
	/// <param name="value">The value.</param>
	/// <returns>
	/// The result.
	/// </returns>
	private string[] SplitParameters(string value)
	{
		value = value.Trim();
		string[] array = this.separatorRegex.Split(value);
		if (array.Length == 0)
		{
			this.ThrowParameterError();
		}
		return array;
	}

	/// <summary>
	/// Parses a number.
	/// </summary>
	/// <param name="a">The string.</param>
	/// <returns>The result.</returns>
	/// <exception cref="PathSyntaxException"></exception>
	private double ParseDouble(string a)
	{
		// Any conversion failure, including an empty string, becomes a PathSyntaxException, so
		// Parse stops quietly.
		double num = 0.0;
		try
		{
			num = Convert.ToDouble(a, this.numberFormat);
		}
		catch (Exception inner)
		{
			this.ThrowParameterError(inner);
		}
		return num;
	}

	/// <summary>
	/// Applies each single value to the handler.
	/// </summary>
	private void ApplyValues(string[] arr, PathDataParser2.CoordinateDispatcher handler)
	{
		for (int i = 0; i < arr.Length; i++)
		{
			double num = this.ParseDouble(arr[i]);
			handler.Apply(num);
		}
	}

	/// <summary>
	/// Applies each pair of values to the handler.
	/// </summary>
	private void ApplyPairs(string[] arr, int index, PathDataParser2.CoordinateDispatcher handler)
	{
		for (int i = index; i < arr.Length; i += 2)
		{
			double dx = this.ParseDouble(arr[i]);
			double dy = this.ParseDouble(arr[i + 1]);
			handler.Apply(dx, dy);
		}
	}

	/// <summary>
	/// Sets the X coordinate.
	/// </summary>
	private void SetX(double v)
	{
		this.currentX = v;
	}

	/// <summary>
	/// Moves the X coordinate.
	/// </summary>
	private void AddX(double v)
	{
		this.currentX += v;
	}

	/// <summary>
	/// Sets the Y coordinate.
	/// </summary>
	private void SetY(double v)
	{
		this.currentY = v;
	}

	/// <summary>
	/// Sets the current point.
	/// </summary>
	private void SetPoint(double x, double y)
	{
		this.currentX = x;
		this.currentY = y;
	}

	/// <summary>
	/// Handles an absolute quadratic curve.
	/// </summary>
	private void QuadraticCurveTo(string value, PathDataParser2.PathSegment state)
	{
		// Each group of four is the control point, then the end point. The quadratic is added as
		// an equivalent cubic.
		string[] array = this.SplitParameters(value);
		if (array.Length % 4 != 0)
		{
			this.ThrowParameterError();
		}
		double endX = 0.0;
		double endY = 0.0;
		for (int i = 0; i < array.Length; i += 4)
		{
			endX = this.ParseDouble(array[i]);
			endY = this.ParseDouble(array[i + 1]);
			double newEndX = this.ParseDouble(array[i + 2]);
			double newEndY = this.ParseDouble(array[i + 3]);
			this.AddQuadraticAsCubic(this.currentX, this.currentY, endX, endY, newEndX, newEndY);
			this.currentX = newEndX;
			this.currentY = newEndY;
		}
		// Stores the last control point for a following T or t to reflect.
		state.SetEnd(endX, endY);
	}

	/// <summary>
	/// Handles a relative quadratic curve.
	/// </summary>
	private void RelativeQuadraticCurveTo(string value, PathDataParser2.PathSegment state)
	{
		string[] array = this.SplitParameters(value);
		if (array.Length % 4 != 0)
		{
			this.ThrowParameterError();
		}
		double absolteParamX2 = 0.0;
		double absolteParamY2 = 0.0;
		for (int i = 0; i < array.Length; i += 4)
		{
			double num = this.currentX;
			double num2 = this.currentY;
			// Control and end offsets both use the current point at the start of the group.
			absolteParamX2 = num + this.ParseDouble(array[i]);
			absolteParamY2 = num2 + this.ParseDouble(array[i + 1]);
			double absolteParamX3 = num + this.ParseDouble(array[i + 2]);
			double absolteParamY3 = num2 + this.ParseDouble(array[i + 3]);
			this.AddQuadraticAsCubic(this.currentX, this.currentY, absolteParamX2, absolteParamY2, absolteParamX3, absolteParamY3);
			this.currentX = absolteParamX3;
			this.currentY = absolteParamY3;
		}
		state.SetEnd(absolteParamX2, absolteParamY2);
	}

	/// <summary>
	/// Handles a relative smooth cubic curve.
	/// </summary>
	private void RelativeSmoothCurveTo(string value, PathDataParser2.PathSegment state)
	{
		string[] array = this.SplitParameters(value);
		if (array.Length % 4 != 0)
		{
			this.ThrowParameterError();
		}
		double num = 0.0;
		double num2 = 0.0;
		double num3;
		double num4;
		double num5;
		double num6;
		// Same rules as S, with offsets taken from the current point at the start of each group.
		this.SelectControlPoint(this.currentX, this.currentY, state, this.currentX, this.currentY, new PathDataParser2.CommandPredicate(this.IsCubicCommand), out num5, out num6);
		for (int i = 0; i < array.Length; i += 4)
		{
			if (i > 3)
			{
				num5 = 2.0 * this.currentX - num;
				num6 = 2.0 * this.currentY - num2;
			}
			num3 = this.currentX;
			num4 = this.currentY;
			num = num3 + this.ParseDouble(array[i]);
			num2 = num4 + this.ParseDouble(array[i + 1]);
			double num7 = num3 + this.ParseDouble(array[i + 2]);
			double num8 = num4 + this.ParseDouble(array[i + 3]);
			this.page.GetPath().GetElements().Add(new CoordinatePair(num5, num6, num, num2, num7, num8));
			this.currentX = num7;
			this.currentY = num8;
		}
		state.SetEnd(num, num2);
	}

	/// <summary>
	/// Handles an absolute smooth quadratic curve.
	/// </summary>
	private void SmoothQuadraticCurveTo(string value, PathDataParser2.PathSegment state)
	{
		string[] array = this.SplitParameters(value);
		if (array.Length % 2 != 0)
		{
			this.ThrowParameterError();
		}
		double num;
		double num2;
		double num3 = this.currentX;
		double num4 = this.currentY;
		// The control point is the reflection of the previous quadratic's control point. If the
		// previous segment was not a quadratic, the current point is used.
		this.SelectControlPoint(num3, num4, state, this.currentX, this.currentY, new PathDataParser2.CommandPredicate(this.IsQuadraticCommand), out num, out num2);
		for (int i = 0; i < array.Length; i += 2)
		{
			double newEndX = this.ParseDouble(array[i]);
			double newEndY = this.ParseDouble(array[i + 1]);
			// From the second pair on, the control point equals the current point.
			if (i > 1)
			{
				num = this.currentX;
				num2 = this.currentY;
			}
			this.AddQuadraticAsCubic(this.currentX, this.currentY, num, num2, newEndX, newEndY);
			this.currentX = newEndX;
			this.currentY = newEndY;
		}
		// Stores the control point used by the last pair.
		state.SetEnd(num, num2);
	}

	/// <summary>
	/// Handles a relative smooth quadratic curve.
	/// </summary>
	private void RelativeSmoothQuadraticCurveTo(string value, PathDataParser2.PathSegment state)
	{
		string[] array = this.SplitParameters(value);
		if (array.Length % 2 != 0)
		{
			this.ThrowParameterError();
		}
		double num;
		double num2;
		this.SelectControlPoint(this.currentX, this.currentY, state, this.currentX, this.currentY, new PathDataParser2.CommandPredicate(this.IsQuadraticCommand), out num, out num2);
		for (int i = 0; i < array.Length; i += 2)
		{
			double num3 = this.currentX;
			double num4 = this.currentY;
			double newEndX = num3 + this.ParseDouble(array[i]);
			double newEndY = num4 + this.ParseDouble(array[i + 1]);
			if (i > 1)
			{
				num = this.currentX;
				num2 = this.currentY;
			}
			this.AddQuadraticAsCubic(this.currentX, this.currentY, num, num2, newEndX, newEndY);
			this.currentX = newEndX;
			this.currentY = newEndY;
		}
		state.SetEnd(num, num2);
	}

	/// <summary>
	/// Cubics the bezier converter.
	/// </summary>
	private void AddQuadraticAsCubic(double startX, double startY, double cx, double cy, double newEndX, double newEndY)
	{
		// Each cubic control point lies two thirds of the way from an end point toward the
		// quadratic control. Example: start (0,0), control (3,3) and end (6,0) give cubic controls
		// (2,2) and (4,2).
		double item = startX + 0.6666666666666666 * (cx - startX);
		double item2 = startY + 0.6666666666666666 * (cy - startY);
		double item3 = newEndX + 0.6666666666666666 * (cx - newEndX);
		double item4 = newEndY + 0.6666666666666666 * (cy - newEndY);
		this.page.GetPath().GetElements().Add(new CoordinatePair(item, item2, item3, item4, newEndX, newEndY));
	}

	/// <summary>
	/// Refs the point.
	/// </summary>
	private void ReflectPoint(double startX, double startY, PathDataParser2.PathSegment state, out double resultX, out double resultY)
	{
		// Both branches give 2*start minus the reference, which mirrors the reference through the
		// start. Example: start (10,10) and reference (7,4) give (13,16).
		double num = Math.Abs(startX - state.EndX);
		double num2 = Math.Abs(startY - state.EndY);
		resultX = ((startX > state.EndX) ? (startX + num) : (startX - num));
		resultY = ((startY > state.EndY) ? (startY + num2) : (startY - num2));
	}

	/// <summary>
	/// Selects the first control point from the previous segment.
	/// </summary>
	private void SelectControlPoint(double startX, double startY, PathDataParser2.PathSegment state, double specifiedX, double specifiedY, PathDataParser2.CommandPredicate selectStateEventHandler, out double resultX, out double resultY)
	{
		// Only the immediate previous segment is checked, and only when the predicate accepts its
		// kind.
		if (state.Previous != null)
		{
			if (selectStateEventHandler(state.Previous.Kind))
			{
				this.ReflectPoint(startX, startY, state.Previous, out resultX, out resultY);
				return;
			}
			resultX = specifiedX;
			resultY = specifiedY;
			return;
		}
		else
		{
			resultX = specifiedX;
			resultY = specifiedY;
		}
	}

	/// <summary>
	/// Indicates whether the path entry type is a quadratic curve.
	/// </summary>
	/// <param name="state">Type of the current state.</param>
	/// <returns></returns>
	private bool IsQuadraticCommand(PathDataParser2.PathCommandKind state)
	{
		return state == PathDataParser2.PathCommandKind.EnumQuadraticBezierCurveTo || state == PathDataParser2.PathCommandKind.EnumRelativeQuadraticBezierCurveTo || state == PathDataParser2.PathCommandKind.EnumSmoothQuadraticBezierCurveTo || state == PathDataParser2.PathCommandKind.EnumRelativeSmoothQuadraticBezierCurveTo;
	}

	/// <summary>
	/// Indicates whether the path entry type is a cubic curve.
	/// </summary>
	/// <param name="state">Type of the current state.</param>
	/// <returns></returns>
	private bool IsCubicCommand(PathDataParser2.PathCommandKind state)
	{
		return state == PathDataParser2.PathCommandKind.EnumCurveTo || state == PathDataParser2.PathCommandKind.EnumRelativeCurveTo || state == PathDataParser2.PathCommandKind.EnumSmoothCurveTo || state == PathDataParser2.PathCommandKind.EnumRelativeSmoothCurveTo;
	}

	/// <summary>
	/// Sends the parameter error.
	/// </summary>
	private void ThrowParameterError()
	{
		string text = StringDecoder.DecodeString(312507787);
		throw new PathSyntaxException(string.Format(text, this.pathData));
	}

	/// <summary>
	/// Sends the parameter error.
	/// </summary>
	private void ThrowParameterError(Exception e)
	{
		string text = StringDecoder.DecodeString(312507787);
		throw new PathSyntaxException(string.Format(text, this.pathData), e);
	}

	private string pathData;

	/// <summary>
	/// Current value
	/// </summary>
	private CachedPage page;

	/// <summary>
	/// EnumCommand means the last character handled was a command letter.
	/// </summary>
	private PathDataParser2.ParseState state;

	/// <summary>
	/// Starts at 0, so a relative command at the start measures from the origin.
	/// </summary>
	private double currentX;

	private double currentY;

	private double subpathStartX;

	private double subpathStartY;

	/// <summary>
	/// Regular expression of parameter string.
	/// </summary>
	private System.Text.RegularExpressions.Regex separatorRegex = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeString(312507894));

	private readonly System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();

	/// <summary>
	/// SVG path definition buffer.
	/// </summary>
	private enum ParseState
	{
		/// <summary>None.</summary>
		EnumStart,
		/// <summary>Command character.</summary>
		EnumCommand,
		/// <summary>Parameter character.</summary>
		EnumParameter
	}

	/// <summary>
	/// SVG path definition state.
	/// </summary>
	private enum PathCommandKind
	{
		/// <summary>Absolute location movement.</summary>
		EnumStartMoveTo,
		/// <summary>Relative location movement.</summary>
		EnumRelativeMoveTo,
		/// <summary>Close drawing.</summary>
		EnumClosePath,
		/// <summary>Absolute location movement drawing.</summary>
		EnumLineTo,
		/// <summary>Relative location movement drawing.</summary>
		EnumRelativeLineTo,
		/// <summary>Absolute location movement horizon drawing.</summary>
		EnumHLineTo,
		/// <summary>Relative location movement horizon drawing.</summary>
		EnumRelativeHLineTo,
		/// <summary>Absolute location movement vertico-ally drawing.</summary>
		EnumVLintTo,
		/// <summary>Relative location movement vertico-ally drawing.</summary>
		EnumRelativeVLineTo,
		/// <summary>Absolute location movement bezier curve drawing.</summary>
		EnumCurveTo,
		/// <summary>Relative location movement bezier curve drawing.</summary>
		EnumRelativeCurveTo,
		/// <summary>Absolute location movement smooth bezier curve drawing.</summary>
		EnumSmoothCurveTo,
		/// <summary>Relative location movement smooth bezier curve drawing.</summary>
		EnumRelativeSmoothCurveTo,
		/// <summary>Absolute location movement quadratic bezier curve drawing.</summary>
		EnumQuadraticBezierCurveTo,
		/// <summary>Relative location movement quadratic bezier curve drawing.</summary>
		EnumRelativeQuadraticBezierCurveTo,
		/// <summary>Absolute location movement quadratic smooth bezier curve drawing.</summary>
		EnumSmoothQuadraticBezierCurveTo,
		/// <summary>Relative location movement quadratic smooth bezier curve drawing.</summary>
		EnumRelativeSmoothQuadraticBezierCurveTo
	}

	/// <summary>
	/// One parsed command. EndX and EndY hold the point a following smooth curve reflects. Only
	/// curve handlers set them; for other kinds they stay 0 and are never reflected.
	/// </summary>
	private sealed class PathSegment
	{
		public PathSegment(PathDataParser2.PathCommandKind state, PathDataParser2.SegmentAction handler, PathDataParser2.PathSegment befstate)
		{
			this.Kind = state;
			this.Handler = handler;
			this.Previous = befstate;
		}

		/// <summary>
		/// Sets the reference point of the segment.
		/// </summary>
		public void SetEnd(double startX, double startY)
		{
			this.EndX = startX;
			this.EndY = startY;
		}

		public PathDataParser2.PathCommandKind Kind;

		/// <summary>
		/// reference point / X
		/// </summary>
		public double EndX;

		/// <summary>
		/// reference point / Y
		/// </summary>
		public double EndY;

		/// <summary>
		/// Handler
		/// </summary>
		public PathDataParser2.SegmentAction Handler;

		public PathDataParser2.PathSegment Previous;
	}

	/// <summary>
	/// Only one value delegate is set, depending on the constructor used. Calling the other Apply
	/// overload invokes a null delegate and throws NullReferenceException.
	/// </summary>
	private sealed class CoordinateDispatcher
	{
		public CoordinateDispatcher(PathDataParser2.SingleValueAction value, PathDataParser2.FinishAction op)
		{
			this.singleAction = value;
			this.finishAction = op;
		}

		public CoordinateDispatcher(PathDataParser2.PointAction pair, PathDataParser2.FinishAction op)
		{
			this.pointAction = pair;
			this.finishAction = op;
		}

		public void Apply(double arg)
		{
			this.singleAction(arg);
			this.finishAction();
		}

		public void Apply(double arg, double arg2)
		{
			this.pointAction(arg, arg2);
			this.finishAction();
		}

		private PathDataParser2.SingleValueAction singleAction;

		private PathDataParser2.PointAction pointAction;

		private PathDataParser2.FinishAction finishAction;
	}

	private delegate void SingleValueAction(double arg);

	/// <summary>
	/// Handler
	/// </summary>
	private delegate void SegmentAction(string value, PathDataParser2.PathSegment state);

	private delegate bool CommandPredicate(PathDataParser2.PathCommandKind state);

	private delegate void FinishAction();

	private delegate void PointAction(double arg, double arg2);
}
