/*
 * Turns named drawing operators with numeric operands into shapes, and also holds small helpers
 * for fonts, style values, rectangles and binary tags. SystemFontCache hands out platform system
 * fonts by name and reads each one only when it is first requested. ShapingObserver takes operator
 * names through ApplyName, pops their operands off the shared GetResources stack, and feeds the
 * results through CurveFitter into a ShapeBuilder and CurveBuilder that draw onto one Drawable.
 * PointQuad expands one to four style values into four lengths, FillSettings holds an edge box
 * that converts to and from an integer rectangle, and ObjectFactory10 creates objects from binary
 * tags.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class SystemFontCache
{
	/// <summary>
	/// Each name maps to a lazy wrapper, so the system font behind it is only read when GetFont
	/// first asks for it.
	/// </summary>
	private NamedDictionary<LazyValue2<System.Drawing.Font>> fonts;
	public SystemFontCache()
	{
		fonts = new NamedDictionary<LazyValue2<System.Drawing.Font>>();
		// The six keys come from StringTable, and each producer returns one SystemFonts property.
		fonts.Set(StringTable.GetString(1522939652), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.CaptionFont;
		})));
		fonts.Set(StringTable.GetString(1522939658), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.IconTitleFont;
		})));
		fonts.Set(StringTable.GetString(1522939903), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.MenuFont;
		})));
		fonts.Set(StringTable.GetString(1522939872), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.MessageBoxFont;
		})));
		fonts.Set(StringTable.GetString(1522939858), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.SmallCaptionFont;
		})));
		fonts.Set(StringTable.GetString(1522939854), new LazyValue2<System.Drawing.Font>(new Producer<System.Drawing.Font>(() =>
		{
			return System.Drawing.SystemFonts.StatusFont;
		})));
	}

	/// <summary>
	/// Lets callers test a name before calling GetFont.
	/// </summary>
	public bool ContainsFont(string name)
	{
		return fonts.HasKey(name);
	}

	/// <summary>
	/// The first call for a name runs its producer, and later results come from LazyValue2.
	/// </summary>
	public System.Drawing.Font GetFont(string name)
	{
		return fonts.Get(name).GetValue();
	}
}

/// <summary>
/// Allows one note per target, and subclasses do not inherit it.
/// </summary>
[global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
[AutoporterNote("Autoporter functionality. Not needed in java.")]
internal sealed class AutoporterNoteAttribute : global::System.Attribute
{
	/// <summary>
	/// Holds the text set either by the one-argument constructor or by the Note property.
	/// </summary>
	private string note;
	public AutoporterNoteAttribute()
	{
	}

	public AutoporterNoteAttribute(string value)
	{
		note = value;
	}

	public string Note
	{
		get
		{
			return note;
		}

		set
		{
			note = value;
		}
	}
}

/// <summary>
/// Every operator pops its operands in reverse push order. Most handlers check the operand count
/// with operandCheck first, and if the check fails they add a warning and pop nothing.
/// </summary>
internal sealed class ShapingObserver : ForwardingBase
{
	/// <summary>
	/// Replaced by ResetBuilders, so any work not yet flushed is lost when a frame or viewport
	/// begins.
	/// </summary>
	private ShapeBuilder shapeBuilder;
	private CurveBuilder curveBuilder;
	/// <summary>
	/// Collects numbers across several command 12 calls in ProcessClipCommand until command 13
	/// turns them into a curve.
	/// </summary>
	private CoordinateBuffer coordinateBuffer;
	/// <summary>
	/// ApplyClipPath appends a layout segment here for one call, then undoes it.
	/// </summary>
	private ByteSegmentBuffer layoutBuffer;
	private FontTypeface typeface;
	private ByteCountCheck operandCheck;
	/// <summary>
	/// Shared by all instances and filled once. DrawConnector uses it to turn numeric codes into
	/// glyph labels.
	/// </summary>
	private static CodeTable codeTable;
	private Drawable drawable;
	/// <summary>
	/// typeface and drawable must be set before ResetBuilders, because it reads both of them.
	/// </summary>
	public ShapingObserver(IDocumentComponents components, FontTypeface fontTypeface, Drawable target)
		: base(components)
	{
		layoutBuffer = new ByteSegmentBuffer();
		typeface = fontTypeface;
		drawable = target;
		operandCheck = new ByteCountCheck(GetResources());
		ResetBuilders();
	}

	/// <summary>
	/// Runs once per process, before the first instance is created or the type is first used.
	/// </summary>
	static ShapingObserver()
	{
		codeTable = new CodeTable();
		codeTable.LoadDefaultEntries();
	}

	/// <summary>
	/// Compares the name with each StringTable entry in turn and calls the first handler that
	/// matches. A name that matches nothing is ignored and leaves the operand stack as it was.
	/// </summary>
	public override void ApplyName(string name)
	{
		if (name == StringTable.GetString(1523041836))
		{
			SetFillRule();
		}
		else if (name == StringTable.GetString(1523041796))
		{
			SetStrokeStyle();
		}
		else if (name == StringTable.GetString(1523042044))
		{
			AddMoveTo();
		}
		else if (name == StringTable.GetString(1523041990))
		{
			AddEllipse();
		}
		else if (name == StringTable.GetString(1523041978))
		{
			AddCircle();
		}
		else if (name == StringTable.GetString(1523042018))
		{
			AddLine();
		}
		else if (name == StringTable.GetString(1523040626))
		{
			AddBezier();
		}
		else if (name == StringTable.GetString(1522879105))
		{
			AddCurrentShape();
		}
		else if (name == StringTable.GetString(1523040530))
		{
			ApplyClipPath();
		}
		else if (name == StringTable.GetString(1523040737))
		{
			NoOpFlush();
		}
		else if (name == StringTable.GetString(1522877803))
		{
			BeginFrame();
		}
		else if (name == StringTable.GetString(1523041932))
		{
			EndPath();
		}
		else if (name == StringTable.GetString(1523041972))
		{
			AddArc();
		}
		else if (name == StringTable.GetString(1523041950))
		{
			AddArcTo();
		}
		else if (name == StringTable.GetString(1523040594))
		{
			AddQuad();
		}
		else if (name == StringTable.GetString(1523040562))
		{
			AddCubicCurve();
		}
		else if (name == StringTable.GetString(1522877761))
		{
			NoOp();
		}
		else if (name == StringTable.GetString(1522877809))
		{
			SkipSixValues();
		}
		else if (name == StringTable.GetString(1522877796))
		{
			SkipSixOperands();
		}
		else if (name == StringTable.GetString(1522877788))
		{
			DrawConnector();
		}
		else if (name == StringTable.GetString(1522877744))
		{
			SetViewport();
		}
		else if (name == StringTable.GetString(1523040339))
		{
			SetAngle();
		}
		else if (name == StringTable.GetString(1522877720))
		{
			SkipTwoOperands();
		}
		else if (name == StringTable.GetString(1522877740))
		{
			ProcessClipCommand();
		}
		else if (name == StringTable.GetString(1522877754))
		{
			SetOpacity();
		}
	}

	/// <summary>
	/// Each call starts new builders for the current drawable. A BandRange made from the font
	/// header's minimum and maximum X and Y is stored only if the typeface settings do not have one
	/// yet, so repeated resets add at most one.
	/// </summary>
	private void ResetBuilders()
	{
		shapeBuilder = new ShapeBuilder(drawable);
		curveBuilder = new CurveBuilder(this);
		coordinateBuffer = new CoordinateBuffer();
		if (!this.typeface.GetSettings().GetItems().ContainsType(typeof(BandRange)))
		{
			BandRange range;
			range = new BandRange(this.typeface.GetFontData().GetHeader().GetXMin(), this.typeface.GetFontData().GetHeader().GetYMin(), this.typeface.GetFontData().GetHeader().GetXMax(), this.typeface.GetFontData().GetHeader().GetYMax());
			this.typeface.GetSettings().GetItems().Add(range);
		}
	}

	public Drawable GetGraphicsContext()
	{
		return drawable;
	}

	public void EndPath()
	{
		shapeBuilder.FlushPath();
	}

	/// <summary>
	/// Pops width and then side bearing. For example, pushing 50 and then 500 gives side bearing 50
	/// and width 500, so the origin is (50, 0), the start is (50, 0) and the end is (500, 0).
	/// </summary>
	public void BeginFrame()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double width = GetResources().PopNumber();
			double sideBearing = GetResources().PopNumber();
			double originX;
			originX = sideBearing;
			// The builders are reset before the points are set, so the points go to the new
			// ShapeBuilder.
			ResetBuilders();
			GetStyles().GetOrigin().Set(new DoubleRange(originX, 0));
			shapeBuilder.SetStartPoint(sideBearing, 0);
			shapeBuilder.SetEndPoint(width, 0);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Pops five operands, in the order accent code, base code, accent Y, accent X and side
	/// bearing, before any check, so they are used up even when nothing is drawn.
	/// </summary>
	public void DrawConnector()
	{
		double accentCode = GetResources().PopNumber();
		double baseCode = GetResources().PopNumber();
		double accentY = GetResources().PopNumber();
		double accentX = GetResources().PopNumber();
		double sideBearing = GetResources().PopNumber();
		// The advance-widths set marks codes being composed at the moment. If either code is
		// already in it, a nested composite made of the same glyphs returns without drawing.
		if (typeface.GetAdvanceWidths().Contains(accentCode) || typeface.GetAdvanceWidths().Contains(baseCode))
		{
			return;
		}
		// Both codes are removed again in the finally block, so the marker lasts only for this
		// call, even if Find throws.
		typeface.GetAdvanceWidths().Add(accentCode);
		typeface.GetAdvanceWidths().Add(baseCode);
		Drawable baseGlyph;
		Drawable accentGlyph;
		double offsetX;
		double offsetY;
		try
		{
			ValueObjectBase accentLabel;
			// The double is cast to ushort before indexing the static code table, so a fractional
			// code is truncated, for example 65.7 becomes 65.
			accentLabel = new Label(codeTable[(ushort)accentCode]);
			accentGlyph = this.typeface.Find(accentLabel);
			ValueObjectBase baseLabel;
			baseLabel = new Label(codeTable[(ushort)baseCode]);
			baseGlyph = this.typeface.Find(baseLabel);
			if (accentGlyph != null)
			{
				// The accent offset is applied whenever the accent glyph exists. Example: with min
				// X 10, accentX 200 and sideBearing 30 the accent moves by 180 in X, also if the
				// base is missing.
				offsetX = GetGraphicsContext().GetMinX() + accentX - sideBearing;
				offsetY = GetGraphicsContext().GetMinY() + accentY;
				// The accent's nodes are shifted, while the base glyph's nodes are added where
				// they are.
				shapeBuilder.AddItems(accentGlyph.GetNodes(), offsetX, offsetY);
			}
			if (baseGlyph != null)
			{
				shapeBuilder.AddItems(baseGlyph.GetNodes());
			}
		}
		finally
		{
			this.typeface.GetAdvanceWidths().Remove(accentCode);
			this.typeface.GetAdvanceWidths().Remove(baseCode);
		}
	}

	/// <summary>
	/// Pops four operands. Pushing startX, startY, endX and endY in that order gives an origin and
	/// start at (startX, startY) and an end at (endX, endY).
	/// </summary>
	public void SetViewport()
	{
		if (operandCheck.HasAtLeast(4))
		{
			double endY = GetResources().PopNumber();
			double endX = GetResources().PopNumber();
			double startY = GetResources().PopNumber();
			double startX = GetResources().PopNumber();
			double originX, originY;
			originX = startX;
			originY = startY;
			ResetBuilders();
			GetStyles().GetOrigin().Set(new DoubleRange(originX, originY));
			shapeBuilder.SetStartPoint(originX, originY);
			shapeBuilder.SetEndPoint(endX, endY);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Nothing is added when FitGradient returns null.
	/// </summary>
	public void AddCurrentShape()
	{
		DoubleVector vector = CurveFitter.FitGradient(this);
		if (vector != null)
		{
			shapeBuilder.AddGradientShape(vector);
		}
	}

	/// <summary>
	/// Pops one value, used as dx with dy fixed at 0.
	/// </summary>
	public void AddCircle()
	{
		if (operandCheck.HasAnyBytes())
		{
			double dx = GetResources().PopNumber();
			DoublePair pair = CurveFitter.FitPair(this, dx, 0);
			shapeBuilder.AddRectangleShape(pair);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Uses one operand as dx with dy set to 0. While curveBuilder reports it is building, the
	/// point goes into the curve and not into a standalone ellipse.
	/// </summary>
	public void AddArcTo()
	{
		if (operandCheck.HasAnyBytes())
		{
			double dx = GetResources().PopNumber();
			if (!curveBuilder.IsBuilding())
			{
				DoublePoint point = CurveFitter.FitPoint(this, dx, 0);
				shapeBuilder.AddEllipseShape(point);
			}
			else
			{
				curveBuilder.AddPoint(dx, 0);
			}
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// The four operands, in push order, fill the first, third, fourth and sixth arguments of
	/// FitExtents. The second and fifth are set to 0.
	/// </summary>
	public void AddCubicCurve()
	{
		if (operandCheck.HasAtLeast(4))
		{
			double dy3 = GetResources().PopNumber();
			double dx2 = GetResources().PopNumber();
			double dy2 = GetResources().PopNumber();
			double dx1 = GetResources().PopNumber();
			ExtentValues extents = CurveFitter.FitExtents(this, dx1, 0, dy2, dx2, 0, dy3);
			shapeBuilder.AddPieShape(extents);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Pops dy and then dx, so the operands are pushed as dx, dy.
	/// </summary>
	public void AddEllipse()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double dy = GetResources().PopNumber();
			double dx = GetResources().PopNumber();
			DoublePair pair = CurveFitter.FitPair(this, dx, dy);
			shapeBuilder.AddRectangleShape(pair);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Works like AddArcTo but with both dx and dy taken from the stack.
	/// </summary>
	public void AddArc()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double dy = GetResources().PopNumber();
			double dx = GetResources().PopNumber();
			if (!curveBuilder.IsBuilding())
			{
				DoublePoint point = CurveFitter.FitPoint(this, dx, dy);
				shapeBuilder.AddEllipseShape(point);
			}
			else
			{
				curveBuilder.AddPoint(dx, dy);
			}
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// The six operands, in push order, map straight to dx1, dy1, dx2, dy2, dx3 and dy3.
	/// </summary>
	public void AddBezier()
	{
		if (operandCheck.HasAtLeast(6))
		{
			double dy3 = GetResources().PopNumber();
			double dx3 = GetResources().PopNumber();
			double dy2 = GetResources().PopNumber();
			double dx2 = GetResources().PopNumber();
			double dy1 = GetResources().PopNumber();
			double dx1 = GetResources().PopNumber();
			ExtentValues extents = CurveFitter.FitExtents(this, dx1, dy1, dx2, dy2, dx3, dy3);
			shapeBuilder.AddPieShape(extents);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// The four operands, in push order, fill the second to fifth arguments of FitExtents. The
	/// first and last are set to 0.
	/// </summary>
	public void AddQuad()
	{
		if (operandCheck.HasAtLeast(4))
		{
			double dx3 = GetResources().PopNumber();
			double dy2 = GetResources().PopNumber();
			double dx2 = GetResources().PopNumber();
			double dy1 = GetResources().PopNumber();
			ExtentValues extents = CurveFitter.FitExtents(this, 0, dy1, dx2, dy2, dx3, 0);
			shapeBuilder.AddPieShape(extents);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Pops one value, used as dy with dx fixed at 0.
	/// </summary>
	public void AddLine()
	{
		if (operandCheck.HasAnyBytes())
		{
			double dy = GetResources().PopNumber();
			DoublePair pair = CurveFitter.FitPair(this, 0, dy);
			shapeBuilder.AddRectangleShape(pair);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Uses one operand as dy with dx set to 0. It goes to curveBuilder while that is building, and
	/// otherwise becomes an ellipse shape.
	/// </summary>
	public void AddMoveTo()
	{
		if (operandCheck.HasAnyBytes())
		{
			double dy = GetResources().PopNumber();
			if (!curveBuilder.IsBuilding())
			{
				DoublePoint point = CurveFitter.FitPoint(this, 0, dy);
				shapeBuilder.AddEllipseShape(point);
			}
			else
			{
				curveBuilder.AddPoint(0, dy);
			}
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	public void NoOp()
	{
	}

	/// <summary>
	/// The operands are pushed as first, second, so second is popped first. Both are then passed to
	/// shapeBuilder.AddLine in push order.
	/// </summary>
	public void SetFillRule()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double second = GetResources().PopNumber();
			double first = GetResources().PopNumber();
			shapeBuilder.AddLine(first, second);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Pops six operands with no count check and does nothing with them.
	/// </summary>
	public void SkipSixOperands()
	{
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
	}

	/// <summary>
	/// Uses the same operand order as SetFillRule, but passes the values to shapeBuilder.AddArc.
	/// </summary>
	public void SetStrokeStyle()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double second = GetResources().PopNumber();
			double first = GetResources().PopNumber();
			shapeBuilder.AddArc(first, second);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Also drops six operands with no count check.
	/// </summary>
	public void SkipSixValues()
	{
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
		GetResources().PopNumber();
	}

	/// <summary>
	/// Replaces the top two operands with one. For example, pushing 10 and then 4 pops divisor 4
	/// and dividend 10, then pushes ArithmeticHelper.Divide(10, 4).
	/// </summary>
	public void SetAngle()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			double divisor = GetResources().PopNumber();
			double dividend = GetResources().PopNumber();
			double quotient = ArithmeticHelper.Divide(dividend, divisor);
			GetResources().PushNumber(quotient);
		}
		else
		{
			GetMetadata().AddWarning(StringTable.GetString(1523040449));
		}
	}

	/// <summary>
	/// Pops a command and then a count, and the count is used up for every command. If the check
	/// fails, nothing is popped and no warning is added.
	/// </summary>
	public void ProcessClipCommand()
	{
		if (operandCheck.HasAtLeastTwoBytes())
		{
			int command;
			int index;
			double commandValue = GetResources().PopNumber();
			command = (int)commandValue;
			double countValue = GetResources().PopNumber();
			// Command 3 ends the path, 1 begins a curve, 2 does nothing, and 0 finishes the curve
			// and adds each of its segments as a pie shape. Any other command except 12 and 13 is
			// ignored.
			if (command == 3)
			{
				shapeBuilder.EndPath();
				return;
			}
			if (command == 1)
			{
				curveBuilder.Begin();
				return;
			}
			if (command == 2)
			{
				return;
			}
			if (command == 0)
			{
				curveBuilder.Finish();
				foreach (ExtentValues segment in curveBuilder.GetSegments())
				{
					shapeBuilder.AddPieShape(segment);
				}
				return;
			}
			// Pops count more numbers into the buffer. For example, a count of 4 takes four
			// further operands. Only command 13 unseals the buffer and emits its rows as a curve.
			if (command == 12 || command == 13)
			{
				int count = (int)countValue;
				for (index = 0; index < count; index++)
				{
					coordinateBuffer.Add(GetResources().PopNumber());
				}
				if (command == 13)
				{
					coordinateBuffer.Unseal();
					shapeBuilder.AddCurve(coordinateBuffer.GetPrimaryRows(), coordinateBuffer.GetSecondaryRows());
				}
			}
		}
	}

	/// <summary>
	/// Pops a segment index. Indexes at or past the end of the segment array are ignored, and the
	/// operand is still used up.
	/// </summary>
	public void ApplyClipPath()
	{
		double indexValue = GetResources().PopNumber();
		int index = (int)indexValue;
		if (index < GetLayoutInfo().Segments.Length)
		{
			try
			{
				// The segment's bytes are appended to the buffer before it is passed to
				// SetLayoutInfo.
				layoutBuffer.Append(GetLayoutInfo().Segments[index].GetBytes());
				SetLayoutInfo(layoutBuffer);
			}
			finally
			{
				// Undo runs in finally, so the appended bytes are removed even if SetLayoutInfo
				// throws.
				layoutBuffer.Undo();
			}
		}
	}

	/// <summary>
	/// Pops the top value and pushes it back, so the stack ends as it started.
	/// </summary>
	public void SetOpacity()
	{
		double value = GetResources().PopNumber();
		GetResources().PushNumber(value);
	}

	public void NoOpFlush()
	{
	}

	public void SkipTwoOperands()
	{
		GetResources().PopNumber();
		GetResources().PopNumber();
	}
}

/// <summary>
/// Always holds four lengths, whether it is given one value or a list of values.
/// </summary>
internal sealed class PointQuad : StyleValueBase
{
	private readonly CssLength first;
	private readonly CssLength second;
	private readonly CssLength third;
	private readonly CssLength fourth;
	private PointQuad(ValueCodeBase value) : base(value)
	{
		System.Collections.Generic.IList<ValueCodeBase> values = new System.Collections.Generic.List<ValueCodeBase>();
		// Code 2 is treated as a list and its items are expanded. Any other value is used as a
		// single value.
		if (value.GetCode() == 2)
		{
			foreach (ValueCodeBase item in (ValueList)value)
			{
				values.Add(item);
			}
		}
		else
		{
			values.Add(value);
		}
		// Filling the list out to four first lets the four fields below index it without checks.
		values = ExpandToFour(values);
		first = CssLength.Create(values[0]);
		second = CssLength.Create(values[1]);
		third = CssLength.Create(values[2]);
		fourth = CssLength.Create(values[3]);
	}

	internal static PointQuad Create(ValueCodeBase value)
	{
		return new PointQuad(value);
	}

	/// <summary>
	/// Expands the values the way four-sided shorthands do: [a] gives a,a,a,a, [a,b] gives a,b,a,b
	/// and [a,b,c] gives a,b,c,b. Four values stay as they are.
	/// </summary>
	private System.Collections.Generic.IList<ValueCodeBase> ExpandToFour(System.Collections.Generic.IList<ValueCodeBase> values)
	{
		ValueCodeBase[] result;
		result = new ValueCodeBase[4];
		// CopyTo into a four-slot array throws if more than four values are given.
		values.CopyTo(result, 0);
		int count;
		count = values.Count;
		switch (count)
		{
			case 1:
				{
					result[1] = result[2] = result[3] = values[0];
					break;
				}

			case 2:
				{
					result[2] = values[0];
					result[3] = values[1];
					break;
				}

			case 3:
				{
					result[3] = values[1];
					break;
				}
		}
		return result;
	}

	public CssLength GetFirstPoint()
	{
		return first;
	}

	public CssLength GetSecondPoint()
	{
		return second;
	}

	public CssLength GetThirdPoint()
	{
		return third;
	}

	public CssLength GetFourthPoint()
	{
		return fourth;
	}
}

/// <summary>
/// Has only an internal constructor, so only this assembly can create it.
/// </summary>
internal sealed class ChartElementList : System.Collections.Generic.List<ICloneablePath>
{
	internal ChartElementList()
	{
	}
}

/// <summary>
/// Holds four double edges and an integer kind. The edges can be swapped with an integer rectangle,
/// and the kind does not take part in that.
/// </summary>
internal sealed class FillSettings
{
	private double left;
	private double top;
	private double right;
	private double bottom;
	private int kind;
	public FillSettings()
	{
	}

	public double GetLeft()
	{
		return left;
	}

	public void SetLeft(double value)
	{
		left = value;
	}

	public double GetTop()
	{
		return top;
	}

	public void SetTop(double value)
	{
		top = value;
	}

	public double GetRight()
	{
		return right;
	}

	public void SetRight(double value)
	{
		right = value;
	}

	public double GetBottom()
	{
		return bottom;
	}

	public void SetBottom(double value)
	{
		bottom = value;
	}

	public int GetKind()
	{
		return kind;
	}

	public void SetKind(int value)
	{
		kind = value;
	}

	/// <summary>
	/// Math.Round rounds halves to even, so a left of 2.5 becomes 2 and 3.5 becomes 4. Any fraction
	/// is lost in the round trip.
	/// </summary>
	internal SelneNo.Rectangle ToRectangle()
	{
		return SelneNo.Rectangle.FromLeftTopRightBottom((int)global::System.Math.Round(GetLeft()), (int)global::System.Math.Round(GetTop()), (int)global::System.Math.Round(GetRight()), (int)global::System.Math.Round(GetBottom()));
	}

	/// <summary>
	/// Copies only the four edges and leaves kind as it was.
	/// </summary>
	internal void FromRectangle(SelneNo.Rectangle rectangle)
	{
		SetLeft(rectangle.Left);
		SetTop(rectangle.Top);
		SetRight(rectangle.Right);
		SetBottom(rectangle.Bottom);
	}
}

/// <summary>
/// Maps CDR binary tags to classes
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ObjectFactory10
{
	/// <summary>
	/// Tag to CLR type. Contains only the entries added by RegisterTypes.
	/// </summary>
	[Serialized]
	private System.Collections.Generic.Dictionary<int, System.Type> typeMap = new System.Collections.Generic.Dictionary<int, System.Type>();
	/// <summary>
	/// Always registers the version 1700 tag set, so the six shape tags start at 1.
	/// </summary>
	[DefaultConstructor]
	internal ObjectFactory10()
	{
		RegisterTypes(1700);
	}

	/// <summary>
	/// Checks for exactly CdrBmp, so a tag mapped to any other type gives false, as does an unknown
	/// tag.
	/// </summary>
	public bool IsBitmap(int tag)
	{
		if (!typeMap.ContainsKey(tag))
		{
			return false;
		}
		return typeMap[tag] == typeof(CdrBmp);
	}

	/// <summary>
	/// Clears the map first, so calling it again swaps in a new tag set and does not throw for
	/// duplicate keys.
	/// </summary>
	internal void RegisterTypes(int version)
	{
		typeMap.Clear();
		typeMap.Add(1853059702, typeof(CdrVersion));
		typeMap.Add(1734763373, typeof(CdrMcfg));
		typeMap.Add(1684826470, typeof(CdrFill));
		typeMap.Add(1819044198, typeof(CdrFill));
		typeMap.Add(1819571567, typeof(CdrOutline));
		typeMap.Add(1953657441, typeof(CdrArrow));
		typeMap.Add(2003989089, typeof(CdrArrow));
		typeMap.Add(2020766305, typeof(CdrArrow));
		typeMap.Add(2020565602, typeof(CdrBbox));
		typeMap.Add(2019713647, typeof(CdrBbox));
		typeMap.Add(1633972076, typeof(CdrListObjects));
		typeMap.Add(1784835948, typeof(CdrListObjects));
		typeMap.Add(1952739440, typeof(CdrPpdt));
		typeMap.Add(1684435572, typeof(CdrTransforms));
		typeMap.Add(544238946, typeof(CdrBmp));
		typeMap.Add(845507695, typeof(CdrBlendObject));
		typeMap.Add(1818850406, typeof(CdrFillTransform));
		typeMap.Add(1953394534, typeof(CdrFont));
		typeMap.Add(1684959347, typeof(CdrSpnd));
		typeMap.Add(1953264755, typeof(CdrStyle));
		typeMap.Add(1836284020, typeof(CdrText));
		typeMap.Add(1952542838, typeof(CdrVectorPattern));
		typeMap.Add(1718644066, typeof(CdrPattern));
		typeMap.Add(11000, typeof(CdrPolygonTransform));
		typeMap.Add(1347635524, typeof(CdrDisp));
		typeMap.Add(1936157798, typeof(CdrFlgs));
		typeMap.Add(1684235113, typeof(CdrIcc));
		typeMap.Add(1685681267, typeof(CdrStyd));
		typeMap.Add(1635017845, typeof(CdrUdta));
		typeMap.Add(1919183221, typeof(CdrUserPalette));
		typeMap.Add(1786017908, typeof(CdrGenericGraphicObject));
		typeMap.Add(5000, typeof(LayerIndexedObject));
		// For version 400 and above the six basic shape types use tags 1 to 6. Below 400 they use
		// tags 0 to 5, so tag 1 is CdrRectangle in one case and CdrEllipse in the other.
		if (version >= 400)
		{
			typeMap.Add(1, typeof(CdrRectangle));
			typeMap.Add(2, typeof(CdrEllipse));
			typeMap.Add(3, typeof(CdrCurve));
			typeMap.Add(4, typeof(CdrArtisticText));
			typeMap.Add(5, typeof(CdrPathObject2));
			typeMap.Add(6, typeof(CdrParagraph));
		}
		else
		{
			typeMap.Add(0, typeof(CdrRectangle));
			typeMap.Add(1, typeof(CdrEllipse));
			typeMap.Add(2, typeof(CdrCurve));
			typeMap.Add(3, typeof(CdrArtisticText));
			typeMap.Add(4, typeof(CdrPathObject2));
			typeMap.Add(5, typeof(CdrParagraph));
		}
		// These two tags are registered the same way for every version.
		typeMap.Add(37, typeof(CdrPathObject));
		typeMap.Add(20, typeof(CdrPolygon));
	}

	/// <summary>
	/// Returns null for an unregistered tag, and otherwise a new instance of the mapped type.
	/// </summary>
	internal CdrObject CreateObject(int tag)
	{
		if (!typeMap.ContainsKey(tag))
		{
			return null;
		}
		// Activator.CreateInstance needs a public parameterless constructor on the mapped type and
		// throws if there is none.
		return (SelneNo.FileFormats.Cdr.Objects.CdrObject)global::System.Activator.CreateInstance(typeMap[tag]);
	}
}
