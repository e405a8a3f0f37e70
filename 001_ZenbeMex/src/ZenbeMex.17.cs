/*
 * Builds style attribute sets for HTML table, row and cell output from table, row and cell
 * formatting. BuildTableStyle, BuildRowStyle and BuildCellStyle each return a fresh
 * AttributeBuilder. The cell path sends width, padding and border values through private helpers
 * that share one half-border-width rule, so padding and content width shrink by the same amounts
 * when borders are reduced. The file also holds point arithmetic over Gf2233Element coordinates, a
 * padding record, a hidden named node and a fixed resource profile. It also holds a password-based
 * deriver whose salt, vector and key are set once, in a fixed order, and reused for every block
 * header.
 */
using System;
using System.Text;

internal static class HtmlTableStyles
{
	/// <summary>
	/// Builds one cell's style in a fixed order: width, vertical alignment, padding, optional
	/// border-covered paddings, shading, borders, then rotation entries. Cell and row may be null
	/// when slot.borl() yields no cell, and the steps that read them check for null first.
	/// </summary>
	internal static AttributeBuilder BuildCellStyle(TableLayoutBuilder layout, CellSlot slot, ZenbeMex.Saving.HtmlElementSizeOutputMode sizeMode, bool skipOuterBorders, bool extended, bool reduceByBorders, bool forceAllPaddings)
	{
		AttributeBuilder style = new AttributeBuilder();
		CellProperties properties = slot.bork().agwo();
		ZenbeMex.Tables.Cell cell = slot.borl();
		ZenbeMex.Tables.Row row = cell?.ParentRow;
		// A percent width is considered only when slot.born() is at most 1, while other width
		// types are always considered. Points widths need sizeMode All, percent widths need any
		// mode but None, and other types write nothing.
		if (slot.born() <= 1 || properties.agvq().Type != ZenbeMex.Tables.PreferredWidthType.Percent)
		{
			ZenbeMex.Tables.PreferredWidthType widthType = properties.agvq().Type;
			if (widthType != ZenbeMex.Tables.PreferredWidthType.Percent)
			{
				if (widthType == ZenbeMex.Tables.PreferredWidthType.Points && sizeMode == ZenbeMex.Saving.HtmlElementSizeOutputMode.All)
				{
					// The width is the preferred width less both side paddings and half of each
					// side border. A result of 0, which includes the width types GetContentWidth
					// skips, writes no width.
					double contentWidth = GetContentWidth(properties, reduceByBorders);
					if (contentWidth > 0.0)
					{
						style.bdkn(StringTable2.Lookup(-2076904362), contentWidth, LengthUnit.Point);
					}
				}
			}
			else if (sizeMode != ZenbeMex.Saving.HtmlElementSizeOutputMode.None)
			{
				style.bdko(StringTable2.Lookup(-2076904362), properties.agvq().Value);
			}
		}
		style.bdkn(StringTable2.Lookup(-2076432183), CharMap.arka(properties.agvv()));
		// Arguments go top, right, bottom, left. Only right and left are reduced by half their
		// side border (agwh right, agwg left); top and bottom are converted unchanged.
		WritePadding(UnitConverter.dprt(properties.agvz()), GetAdjustedPadding(properties.agwd(), properties.agwh(), reduceByBorders), UnitConverter.dprt(properties.agwa()), GetAdjustedPadding(properties.agwc(), properties.agwg(), reduceByBorders), forceAllPaddings, style);
		if (extended)
		{
			// Adds a separate entry for each side whose border half-width covers its padding,
			// after the padding entries written above.
			WriteBorderCoveredPaddings(properties, style);
		}
		ShadingConverter.ApplyShading(properties.agwm(), style);
		ZenbeMex.Border top = properties.agwe();
		ZenbeMex.Border bottom = properties.agwf();
		ZenbeMex.Border left = properties.agwg();
		ZenbeMex.Border right = properties.agwh();
		// On the table's outer edges, a cell border equal to Border.fcjf is replaced by the
		// matching row-format border, so the row's frame shows through; inner edges keep the cell
		// border.
		if (reduceByBorders && cell != null)
		{
			if (row.IsFirstRow && ZenbeMex.Border.fcjf.Equals(top))
			{
				top = row.RowFormat.Borders.Top;
			}
			if (row.IsLastRow && ZenbeMex.Border.fcjf.Equals(bottom))
			{
				bottom = row.RowFormat.Borders.Bottom;
			}
			if (cell.IsFirstCell && ZenbeMex.Border.fcjf.Equals(left))
			{
				left = row.RowFormat.Borders.Left;
			}
			if (cell.IsLastCell && ZenbeMex.Border.fcjf.Equals(right))
			{
				right = row.RowFormat.Borders.Right;
			}
		}
		// Runs after the replacement above, so when both flags are set the outer edges end up null
		// whatever the row supplied.
		if (skipOuterBorders && cell != null)
		{
			if (row.IsFirstRow)
			{
				top = null;
			}
			if (row.IsLastRow)
			{
				bottom = null;
			}
			if (cell.IsFirstCell)
			{
				left = null;
			}
			if (cell.IsLastCell)
			{
				right = null;
			}
		}
		bool isBidi = cell != null && cell.fiss().Bidi;
		// The inner set starts as a copy of the outer set; only the extended branch below can swap
		// in per-slot borders.
		ZenbeMex.Border innerTop = top;
		ZenbeMex.Border innerBottom = bottom;
		ZenbeMex.Border innerLeft = left;
		ZenbeMex.Border innerRight = right;
		ToggleFlags flags = new ToggleFlags();
		if (extended)
		{
			flags.EnableFirst(true);
			// The fourth flag is set only for a table without cell spacing that keeps its outer
			// borders, needs no padding and has a first row; any other extended case sets the
			// second flag instead.
			if (layout.GetTable() != null && !layout.GetTable().AllowCellSpacing && !skipOuterBorders && !layout.IsPaddingNeeded() && layout.GetTable().FirstRow != null)
			{
				flags.EnableFourth(true);
				// The row border comes from key 4090 and the slot borders from keys 3110 to 3140.
				// When the row border passes fckc() and either a non-first row has no slot top or
				// a non-last row has no slot bottom, all four inner borders come from the slot,
				// null ones included, and flags fifth and third are added.
				ZenbeMex.Border rowBorder = row != null ? (ZenbeMex.Border)((IIndexedAccessor)row).ctzz(4090) : null;
				ZenbeMex.Border slotTop = slot.borj(3110);
				ZenbeMex.Border slotBottom = slot.borj(3130);
				if (rowBorder != null && rowBorder.fckc() && ((!row.IsFirstRow && slotTop == null) || (!row.IsLastRow && slotBottom == null)))
				{
					innerTop = slotTop;
					innerBottom = slotBottom;
					innerLeft = slot.borj(3120);
					innerRight = slot.borj(3140);
					flags.EnableFifth(true);
					flags.EnableThird(true);
				}
			}
			else
			{
				flags.EnableSecond(true);
			}
		}
		// Outer and inner sets are passed separately with the bidi flag; this call passes true as
		// the last argument, whereas the calls in BuildTableStyle pass false.
		StringTable3.dbcg(style, top, left, bottom, right, innerTop, innerLeft, innerBottom, innerRight, isBidi, flags, true);
		if (HasTextRotation(properties) && cell != null)
		{
			WriteCellVerticalText(style, cell);
			// Upward text gets four extra entries sharing one lookup value, and all four reuse the
			// same ArgumentList3 holding 180.0.
			if (properties.agvu() == ZenbeMex.TextOrientation.Upward)
			{
				ArgumentList3 rotation = new ArgumentList3(new ValueKind3[1] { new DoubleLiteral(180.0) });
				style.bdkn(StringTable2.Lookup(-2076939385), StringTable2.Lookup(-2076720565), rotation);
				style.bdkn(StringTable2.Lookup(-2076847148), StringTable2.Lookup(-2076720565), rotation);
				style.bdkn(StringTable2.Lookup(-2076939361), StringTable2.Lookup(-2076720565), rotation);
				style.bdkn(StringTable2.Lookup(-2076939350), StringTable2.Lookup(-2076720565), rotation);
			}
		}
		return style;
	}

	/// <summary>
	/// True for every orientation except Horizontal and HorizontalRotatedFarEast; for example,
	/// Downward, Upward and VerticalFarEast all return true.
	/// </summary>
	internal static bool HasTextRotation(CellProperties properties)
	{
		if (properties.agvu() != ZenbeMex.TextOrientation.Horizontal)
		{
			return properties.agvu() != ZenbeMex.TextOrientation.HorizontalRotatedFarEast;
		}
		return false;
	}

	/// <summary>
	/// Orientation and vertical alignment are read again from the cell's own fisv().agwo() rather
	/// than from the properties BuildCellStyle used. Only Downward, Upward and VerticalFarEast add
	/// the extra entry; within those, Top alignment adds one more entry, Center adds two with the
	/// same value, and Bottom adds none.
	/// </summary>
	internal static void WriteCellVerticalText(AttributeBuilder style, ZenbeMex.Tables.Cell cell)
	{
		ZenbeMex.TextOrientation orientation = cell.fisv().agwo().agvu();
		style.bdkn(StringTable2.Lookup(-2076430237), FontSizeCalculator.bkhp(orientation));
		switch (orientation)
		{
		case ZenbeMex.TextOrientation.Downward:
		case ZenbeMex.TextOrientation.Upward:
		case ZenbeMex.TextOrientation.VerticalFarEast:
			style.bdkn(StringTable2.Lookup(-2076936613), StringTable2.Lookup(-2076936620));
			switch (cell.fisv().agwo().agvv())
			{
			case ZenbeMex.Tables.CellVerticalAlignment.Top:
				style.bdkn(StringTable2.Lookup(-2076441935), StringTable2.Lookup(-2076768867));
				break;
			case ZenbeMex.Tables.CellVerticalAlignment.Center:
				style.bdkn(StringTable2.Lookup(-2076441935), StringTable2.Lookup(-2076768867));
				style.bdkn(StringTable2.Lookup(-2076441900), StringTable2.Lookup(-2076768867));
				break;
			}
			break;
		}
		// The row's Height is written whatever its HeightRule, unlike BuildRowStyle, which skips
		// Auto rows.
		style.bdkn(StringTable2.Lookup(-2076904322), cell.ParentRow.RowFormat.Height, LengthUnit.Point);
	}

	/// <summary>
	/// A positive layout height from cmrh() wins; otherwise a non-Auto row format Height is used.
	/// double.MinValue stands for no height so it fails the &gt; 0 test. Example: cmrh() 0, rule
	/// not Auto and Height 18 give 18pt, while Height 0 writes nothing.
	/// </summary>
	internal static AttributeBuilder BuildRowStyle(RowLayout rowLayout)
	{
		AttributeBuilder style = new AttributeBuilder();
		ZenbeMex.Tables.RowFormat rowFormat = rowLayout.cmrd().RowFormat;
		double num = double.MinValue;
		if (rowLayout.cmrh() > 0.0)
		{
			num = rowLayout.cmrh();
		}
		else if (rowFormat.HeightRule != ZenbeMex.HeightRule.Auto)
		{
			num = rowFormat.Height;
		}
		if (num > 0.0)
		{
			style.bdkn(StringTable2.Lookup(-2076904322), num, LengthUnit.Point);
		}
		return style;
	}

	/// <summary>
	/// Writes width, then either float placement or aligned margins, then the spacing mode and
	/// borders, then extended inside borders, and finally an optional zero padding. Table
	/// properties come from the first row through fiuj().cwkq().
	/// </summary>
	internal static AttributeBuilder BuildTableStyle(TableLayoutBuilder layout, double leftIndent, ZenbeMex.Saving.HtmlElementSizeOutputMode sizeMode, bool skipOuterBorders, bool extended, bool resetPadding)
	{
		ZenbeMex.Tables.Table table = layout.GetTable();
		AttributeBuilder style = new AttributeBuilder();
		ZenbeMex.Tables.PreferredWidth preferredWidth = table.PreferredWidth;
		// Nothing is written when fity() holds. With fitz() and sizeMode All the value goes out in
		// points; with fiua() and any mode but None it goes through bdko.
		if (!preferredWidth.fity())
		{
			if (preferredWidth.fitz() && sizeMode == ZenbeMex.Saving.HtmlElementSizeOutputMode.All)
			{
				double width = preferredWidth.Value;
				if (preferredWidth.fitx())
				{
					// Widened by half the left border of the first row's first cell and half the
					// right border of its last cell. Example: 300pt with a 1pt left border and a
					// 2pt right border gives 300 + 0.5 + 1 = 301.5pt.
					width += GetHalfBorderWidth(table.FirstRow.FirstCell.CellFormat.Borders.Left) + GetHalfBorderWidth(table.FirstRow.LastCell.CellFormat.Borders.Right);
				}
				style.bdkn(StringTable2.Lookup(-2076904362), width, LengthUnit.Point);
			}
			else if (preferredWidth.fiua() && sizeMode != ZenbeMex.Saving.HtmlElementSizeOutputMode.None)
			{
				style.bdko(StringTable2.Lookup(-2076904362), preferredWidth.Value);
			}
		}
		TableProperties properties = table.FirstRow.fiuj().cwkq();
		// A positioned table floats instead of taking margins. Center maps to the Right-alignment
		// value in a bidi table and to the default value otherwise; Left and other alignments use
		// the default value. Border distances go out as bottom, left, right, top.
		if (properties.HasHorizontalPosition() || properties.HasVerticalPosition())
		{
			string floatValue;
			switch (properties.GetHorizontalAlignment())
			{
			case ZenbeMex.Drawing.HorizontalAlignment.Center:
				floatValue = (properties.GetIsBidi() ? StringTable2.Lookup(-2076799633) : StringTable2.Lookup(-2076939395));
				break;
			case ZenbeMex.Drawing.HorizontalAlignment.Right:
				floatValue = StringTable2.Lookup(-2076799633);
				break;
			default:
				floatValue = StringTable2.Lookup(-2076939395);
				break;
			}
			style.bdkn(StringTable2.Lookup(-2076734728), floatValue);
			double distanceTop = UnitConverter.dprt(properties.GetBorderDistanceTop());
			double distanceLeft = UnitConverter.dprt(properties.GetBorderDistanceLeft());
			double distanceBottom = UnitConverter.dprt(properties.GetBorderDistanceBottom());
			double distanceRight = UnitConverter.dprt(properties.GetBorderDistanceRight());
			style.bdkn(distanceBottom, distanceLeft, distanceRight, distanceTop);
		}
		else
		{
			ValueKind3 marginLeft;
			ValueKind3 marginRight;
			// Only Left, Center and Right are handled, and any other alignment throws
			// InvalidOperationException. Left uses leftIndent as a point margin.
			switch (properties.GetAlignment())
			{
			case ZenbeMex.Tables.TableAlignment.Left:
				marginLeft = new CssNumber(leftIndent, LengthUnit.Point);
				marginRight = ValueKind3.cjda;
				break;
			case ZenbeMex.Tables.TableAlignment.Center:
				marginLeft = ValueKind3.cjdf;
				marginRight = ValueKind3.cjdf;
				break;
			case ZenbeMex.Tables.TableAlignment.Right:
				marginLeft = ValueKind3.cjdf;
				marginRight = ValueKind3.cjda;
				break;
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076258174));
			}
			// In a bidi table the two sides swap. Example: Left alignment with leftIndent 10 moves
			// the 10pt margin to the right and cjda to the left.
			if (properties.GetIsBidi())
			{
				ValueKind3 swap = marginLeft;
				marginLeft = marginRight;
				marginRight = swap;
			}
			style.bdkn(ValueKind3.cjda, marginRight, ValueKind3.cjda, marginLeft);
		}
		// With cell spacing, the spacing entry is twice table.CellSpacing (3pt gives 6pt). The
		// first row's four borders serve as both the outer and the inner set.
		if (table.AllowCellSpacing)
		{
			style.bdkn(StringTable2.Lookup(-2076441626), StringTable2.Lookup(-2076433483));
			style.bdkn(StringTable2.Lookup(-2076442078), GetCellSpacingWidth(table), LengthUnit.Point);
			if (table.FirstRow != null)
			{
				ZenbeMex.BorderCollection borders = table.FirstRow.RowFormat.Borders;
				ToggleFlags flags = new ToggleFlags();
				if (extended)
				{
					flags.EnableFirst(true);
					flags.EnableSecond(true);
				}
				StringTable3.dbcg(style, borders.Top, borders.Left, borders.Bottom, borders.Right, borders.Top, borders.Left, borders.Bottom, borders.Right, table.Bidi, flags, false);
			}
		}
		else
		{
			style.bdkn(StringTable2.Lookup(-2076441626), StringTable2.Lookup(-2076433532));
			// Without spacing, skipOuterBorders puts the first cell's top border into all eight
			// border slots. Otherwise, when no padding is needed, only the inner set gets the
			// first row's borders, with flags third and fourth.
			if (skipOuterBorders)
			{
				if (table.FirstRow != null && table.FirstRow.FirstCell != null)
				{
					ZenbeMex.Border top = table.FirstRow.FirstCell.CellFormat.Borders.Top;
					ToggleFlags flags2 = new ToggleFlags();
					if (extended)
					{
						flags2.EnableFirst(true);
						flags2.EnableSecond(true);
					}
					StringTable3.dbcg(style, top, top, top, top, top, top, top, top, table.Bidi, flags2, false);
				}
			}
			else if (!layout.IsPaddingNeeded() && table.FirstRow != null)
			{
				ZenbeMex.BorderCollection borders2 = table.FirstRow.RowFormat.Borders;
				ToggleFlags flags3 = new ToggleFlags();
				if (extended)
				{
					flags3.EnableFirst(true);
				}
				flags3.EnableThird(true);
				flags3.EnableFourth(true);
				StringTable3.dbcg(style, null, null, null, null, borders2.Top, borders2.Left, borders2.Bottom, borders2.Right, table.Bidi, flags3, false);
			}
		}
		// Tables without spacing in extended mode also write the first row's horizontal and
		// vertical inside borders, each only when non-null.
		if (extended && !table.AllowCellSpacing)
		{
			ToggleFlags flags4 = new ToggleFlags();
			flags4.EnableFirst(true);
			flags4.EnableFourth(true);
			ZenbeMex.Border horizontal = table.FirstRow.fiuj().GetHorizontalBorder();
			if (horizontal != null)
			{
				StringTable3.dbcg(style, horizontal, ZenbeMex.BorderType.Horizontal, flags4);
			}
			ZenbeMex.Border vertical = table.FirstRow.fiuj().GetVerticalBorder();
			if (vertical != null)
			{
				StringTable3.dbcg(style, vertical, ZenbeMex.BorderType.Vertical, flags4);
			}
		}
		// Called last, so the zero padding is the final padding entry in the builder.
		if (resetPadding)
		{
			style.bdko(0.0, 0.0, 0.0, 0.0);
		}
		return style;
	}

	internal static double GetCellSpacingWidth(ZenbeMex.Tables.Table table)
	{
		return table.CellSpacing * 2.0;
	}

	/// <summary>
	/// A side qualifies when forceAll is set or MathUtil.efpr rejects its value. When all four
	/// qualify, one bdko call writes them together in top, right, bottom, left order. Otherwise
	/// each qualifying side gets its own point entry and the rest are left out.
	/// </summary>
	private static void WritePadding(double top, double right, double bottom, double left, bool forceAll, AttributeBuilder style)
	{
		bool flag = forceAll || !MathUtil.efpr(top);
		bool flag2 = forceAll || !MathUtil.efpr(right);
		bool flag3 = forceAll || !MathUtil.efpr(bottom);
		bool flag4 = forceAll || !MathUtil.efpr(left);
		if (flag && flag2 && flag3 && flag4)
		{
			style.bdko(top, right, bottom, left);
			return;
		}
		if (flag)
		{
			style.bdkn(StringTable2.Lookup(-2076431879), top, LengthUnit.Point);
		}
		if (flag2)
		{
			style.bdkn(StringTable2.Lookup(-2076441863), right, LengthUnit.Point);
		}
		if (flag3)
		{
			style.bdkn(StringTable2.Lookup(-2076431914), bottom, LengthUnit.Point);
		}
		if (flag4)
		{
			style.bdkn(StringTable2.Lookup(-2076441945), left, LengthUnit.Point);
		}
	}

	/// <summary>
	/// Converts the stored padding with dprt and, when reducing, subtracts half the border width
	/// and clamps at 0. Example: a padding converting to 5pt with a 2pt border gives 4pt; with a
	/// 12pt border, -1 clamps to 0.
	/// </summary>
	private static double GetAdjustedPadding(int padding, ZenbeMex.Border border, bool reduceByBorder)
	{
		double num = UnitConverter.dprt(padding);
		if (reduceByBorder)
		{
			num -= GetHalfBorderWidth(border);
			num = Math.Max(num, 0.0);
		}
		return num;
	}

	/// <summary>
	/// Null or invisible borders count as 0. The width from StringTable3.dbcg is halved in float
	/// arithmetic and then returned as a double.
	/// </summary>
	private static double GetHalfBorderWidth(ZenbeMex.Border border)
	{
		if (border != null && border.IsVisible)
		{
			return StringTable3.dbcg(border) / 2f;
		}
		return 0f;
	}

	/// <summary>
	/// Computed only when the preferred width passes both fitz() and fitx(), otherwise 0. Example:
	/// 100pt, with 5.4pt padding on each side and 1pt side borders under reduction, gives 100 - 4.9
	/// - 4.9 - 0.5 - 0.5 = 89.2pt. Negative results clamp to 0.
	/// </summary>
	private static double GetContentWidth(CellProperties properties, bool reduceByBorders)
	{
		double num = 0.0;
		if (properties.agvq().fitz() && properties.agvq().fitx())
		{
			num = properties.agvq().Value;
			num = num - GetAdjustedPadding(properties.agwc(), properties.agwg(), reduceByBorders) - GetAdjustedPadding(properties.agwd(), properties.agwh(), reduceByBorders) - GetHalfBorderWidth(properties.agwg()) - GetHalfBorderWidth(properties.agwh());
		}
		return Math.Max(num, 0.0);
	}

	/// <summary>
	/// Pairs each padding with the border on the same side: agvz with top agwe, agwd with right
	/// agwh, agwa with bottom agwf, agwc with left agwg.
	/// </summary>
	private static void WriteBorderCoveredPaddings(CellProperties properties, AttributeBuilder style)
	{
		WritePaddingIfCovered(properties.agvz(), properties.agwe(), StringTable2.Lookup(-2076439950), style);
		WritePaddingIfCovered(properties.agwd(), properties.agwh(), StringTable2.Lookup(-2076439990), style);
		WritePaddingIfCovered(properties.agwa(), properties.agwf(), StringTable2.Lookup(-2076440006), style);
		WritePaddingIfCovered(properties.agwc(), properties.agwg(), StringTable2.Lookup(-2076440031), style);
	}

	/// <summary>
	/// Zero padding writes nothing; otherwise the padding is written only when half the border
	/// width is at least the padding. Example: 2pt padding under a 6pt border (half 3pt) is
	/// written, but under a 3pt border (half 1.5pt) it is not.
	/// </summary>
	private static void WritePaddingIfCovered(int padding, ZenbeMex.Border border, string name, AttributeBuilder style)
	{
		if (padding != 0)
		{
			double num = UnitConverter.dprt(padding);
			if (GetHalfBorderWidth(border) >= num)
			{
				style.bdkn(name, num, LengthUnit.Point);
			}
		}
	}
}
/// <summary>
/// Wraps an embedded resource with a fixed name, and IsHidden returns true for every instance.
/// </summary>
internal sealed class NamedNode3 : ContextBase2
{
	private readonly string name;

	public NamedNode3(IEmbeddedResource resource, string name)
		: base(resource)
	{
		this.name = name;
	}

	public override bool IsHidden()
	{
		return true;
	}

	public string GetName()
	{
		return name;
	}
}
/// <summary>
/// Point arithmetic on three field coordinates: x from bwou(), a second coordinate from bwov(), and
/// z from bwow()[0]. Add and Multiply treat a point with bwoz() as identity, and curve.aafn() is
/// returned where a sum cancels out.
/// </summary>
internal sealed class CurvePoint3 : ExpressionBase
{
	internal CurvePoint3(ExpressionContext curve, FieldElement x, FieldElement y)
		: base(curve, x, y)
	{
	}

	internal CurvePoint3(ExpressionContext curve, FieldElement x, FieldElement y, FieldElement[] zs)
		: base(curve, x, y, zs)
	{
	}

	protected override Expression3 CreateEmpty()
	{
		return new CurvePoint3(null, bwoq(), bwor());
	}

	/// <summary>
	/// When bwoz() holds or x is zero, the second coordinate is returned as is. Otherwise the
	/// result is (bwov() + x)·x, divided by z unless z is one.
	/// </summary>
	public override FieldElement AffineX()
	{
		FieldElement x = bwou();
		FieldElement lambda = bwov();
		if (bwoz() || x.IsZero())
		{
			return lambda;
		}
		FieldElement y = lambda.Add(x).Multiply(x);
		FieldElement z = bwow()[0];
		if (!z.IsOne())
		{
			y = y.Divide(z);
		}
		return y;
	}

	/// <summary>
	/// A zero x is never negative; otherwise the result is whether the parities of bwov() and x
	/// differ.
	/// </summary>
	protected internal override bool IsNegative()
	{
		FieldElement x = bwou();
		if (x.IsZero())
		{
			return false;
		}
		return bwov().IsEven() != x.IsEven();
	}

	/// <summary>
	/// Each point's x and second coordinate are multiplied by the other point's z, skipped when
	/// that z is one, so both share a scale. a and b are then the sums of those pairs.
	/// </summary>
	public override Expression3 Add(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return this;
		}
		ExpressionContext curve = bwoo();
		FieldElement x1 = bwou();
		FieldElement x2 = other.bwou();
		// When this x is zero the operands swap, so the zero-x point becomes the other; two zero-x
		// points give curve.aafn().
		if (x1.IsZero())
		{
			if (x2.IsZero())
			{
				return curve.aafn();
			}
			return other.Add(this);
		}
		FieldElement l1 = bwov();
		FieldElement z1 = bwow()[0];
		FieldElement l2 = other.bwov();
		FieldElement z2 = other.bwow()[0];
		bool z1IsOne = z1.IsOne();
		FieldElement u2 = x2;
		FieldElement s2 = l2;
		if (!z1IsOne)
		{
			u2 = u2.Multiply(z1);
			s2 = s2.Multiply(z1);
		}
		bool z2IsOne = z2.IsOne();
		FieldElement u1 = x1;
		FieldElement s1 = l1;
		if (!z2IsOne)
		{
			u1 = u1.Multiply(z2);
			s1 = s1.Multiply(z2);
		}
		FieldElement a = s1.Add(s2);
		FieldElement b = u1.Add(u2);
		// A zero b means either the same point, when a is also zero, which is doubled, or
		// cancelling points, which give curve.aafn().
		if (b.IsZero())
		{
			if (a.IsZero())
			{
				return Double();
			}
			return curve.aafn();
		}
		FieldElement x3;
		FieldElement l3;
		FieldElement z3;
		// A zero-x other is added using this point normalized by bwoy(), and the result takes z
		// from curve.aafm(BigNumber.axid).
		if (x2.IsZero())
		{
			Expression3 normalized = bwoy();
			x1 = normalized.bwos();
			FieldElement y1 = normalized.AffineX();
			FieldElement y2 = l2;
			FieldElement l = y1.Add(y2).Divide(x1);
			x3 = l.Increment().Add(l).Add(x1).Negate();
			// A zero x3 returns the special point whose second coordinate is curve.egdt().Halve();
			// the general branch below does the same.
			if (x3.IsZero())
			{
				return new CurvePoint3(curve, x3, curve.egdt().Halve());
			}
			FieldElement y3 = l.Multiply(x1.Add(x3)).Add(x3).Add(y1);
			l3 = y3.Divide(x3).Add(x3);
			z3 = curve.aafm(BigNumber.axid);
		}
		else
		{
			b = b.Increment();
			FieldElement au1 = a.Multiply(u1);
			FieldElement au2 = a.Multiply(u2);
			x3 = au1.Multiply(au2);
			if (x3.IsZero())
			{
				return new CurvePoint3(curve, x3, curve.egdt().Halve());
			}
			FieldElement abz2 = a.Multiply(b);
			if (!z2IsOne)
			{
				abz2 = abz2.Multiply(z2);
			}
			// b is already incremented here. l3 combines a·u2 + b through SubtractScaled with
			// a·b·z2 and l1 + z1, and z3 is a·b·z2·z1, with each factor skipped when it is one.
			l3 = au2.Add(b).SubtractScaled(abz2, l1.Add(z1));
			z3 = abz2;
			if (!z1IsOne)
			{
				z3 = z3.Multiply(z1);
			}
		}
		return new CurvePoint3(curve, x3, l3, new FieldElement[1] { z3 });
	}

	/// <summary>
	/// Returns this for bwoz() and curve.aafn() when x is one. Otherwise it works on raw disa limb
	/// arrays through the bav helpers, choosing a branch by whether z is zero. Each branch returns
	/// the special halved-egdt point as soon as its intermediate tests zero with ebls.
	/// </summary>
	public override Expression3 Double()
	{
		if (bwoz())
		{
			return this;
		}
		ExpressionContext curve = bwoo();
		Gf2233Element x1 = (Gf2233Element)bwou();
		if (x1.IsOne())
		{
			return curve.aafn();
		}
		Gf2233Element l1 = (Gf2233Element)bwov();
		Gf2233Element z1 = (Gf2233Element)bwow()[0];
		ulong[] extended = BigIntArithmetic.eblu();
		ulong[] x3 = BigIntArithmetic.eblt();
		ulong[] l3 = BigIntArithmetic.eblt();
		ulong[] z3 = BigIntArithmetic.eblt();
		if (z1.IsZero())
		{
			bav.ahui(l1.disa, z3);
			bav.ahud(l1.disa, z1.disa, z3);
			if (BigIntArithmetic.ebls(z3))
			{
				return new CurvePoint3(curve, new Gf2233Element(z3), curve.egdt().Halve());
			}
			bav.ahui(z3, x3);
			bav.ahuk(x1.disa, extended);
			bav.ahug(z3, l1.disa, extended);
		}
		else
		{
			ulong[] l1z1 = BigIntArithmetic.eblt();
			bav.ahuf(l1.disa, z1.disa, l1z1);
			bav.ahui(z1.disa, extended);
			bav.ahui(l1.disa, x3);
			bav.ahud(l1z1, extended, x3);
			if (BigIntArithmetic.ebls(x3))
			{
				return new CurvePoint3(curve, new Gf2233Element(x3), curve.egdt().Halve());
			}
			bav.ahuf(x3, extended, z3);
			bav.ahuf(x1.disa, z1.disa, extended);
			bav.ahuk(extended, extended);
			bav.ahug(x3, l1z1, extended);
			bav.ahui(x3, x3);
		}
		bav.ahug(extended, l3);
		bav.ahud(x3, z3, l3);
		return new CurvePoint3(curve, new Gf2233Element(x3), new Gf2233Element(l3), new FieldElement[1] { new Gf2233Element(z3) });
	}

	/// <summary>
	/// Returns twice this plus other. An identity other gives Double(), and when other's x is one
	/// or its z is non-zero it falls back to Double().Add(other), so the path below runs only for
	/// an other with zero z.
	/// </summary>
	public override Expression3 Multiply(Expression3 other)
	{
		if (bwoz())
		{
			return other;
		}
		if (other.bwoz())
		{
			return Double();
		}
		ExpressionContext curve = bwoo();
		Gf2233Element x1 = (Gf2233Element)bwou();
		if (x1.IsOne())
		{
			return other;
		}
		Gf2233Element x2 = (Gf2233Element)other.bwou();
		Gf2233Element z2 = (Gf2233Element)other.bwow()[0];
		if (x2.IsOne() || !z2.IsZero())
		{
			return Double().Add(other);
		}
		Gf2233Element l1 = (Gf2233Element)bwov();
		Gf2233Element z1 = (Gf2233Element)bwow()[0];
		Gf2233Element l2 = (Gf2233Element)other.bwov();
		ulong[] extended = BigIntArithmetic.eblu();
		// The squared buffers are reused later: l1Squared becomes x3, z1Squared becomes z3 and
		// x1Squared becomes l3, so each buffer holds different values at different steps.
		ulong[] x1Squared = BigIntArithmetic.eblt();
		ulong[] l1Squared = BigIntArithmetic.eblt();
		ulong[] z1Squared = BigIntArithmetic.eblt();
		ulong[] t = BigIntArithmetic.eblt();
		ulong[] b = BigIntArithmetic.eblt();
		bav.ahui(x1.disa, x1Squared);
		bav.ahui(l1.disa, l1Squared);
		bav.ahui(z1.disa, z1Squared);
		bav.ahuf(l1.disa, z1.disa, t);
		bav.ahud(l1Squared, z1Squared, t);
		bav.ahuh(x1Squared, z1Squared, extended);
		bav.ahuf(l2.disa, z1Squared, x1Squared);
		bav.ahud(l1Squared, x1Squared);
		bav.ahug(t, x1Squared, extended);
		bav.ahug(extended, x1Squared);
		bav.ahuf(x2.disa, z1Squared, l1Squared);
		bav.ahuc(t, l1Squared, b);
		bav.ahui(b, b);
		// A zero b returns other.Double() when x1Squared, by now an intermediate, is also zero,
		// and curve.aafn() otherwise.
		if (BigIntArithmetic.ebls(b))
		{
			if (BigIntArithmetic.ebls(x1Squared))
			{
				return other.Double();
			}
			return curve.aafn();
		}
		if (BigIntArithmetic.ebls(x1Squared))
		{
			return new CurvePoint3(curve, new Gf2233Element(x1Squared), curve.egdt().Halve());
		}
		ulong[] x3 = l1Squared;
		bav.ahui(x1Squared, extended);
		bav.ahuf(x3, extended, x3);
		ulong[] z3 = z1Squared;
		bav.ahuf(z3, x1Squared, z3);
		bav.ahuf(z3, b, z3);
		ulong[] l3 = x1Squared;
		bav.ahud(b, l3);
		bav.ahui(l3, l3);
		bav.ahuh(l3, t, extended);
		bav.ahug(l2.disa, z3, extended);
		bav.ahug(extended, l3);
		bav.ahud(z3, l3);
		return new CurvePoint3(curve, new Gf2233Element(x3), new Gf2233Element(l3), new FieldElement[1] { new Gf2233Element(z3) });
	}

	/// <summary>
	/// Identity and zero-x points are returned unchanged; otherwise x and z are kept and z is added
	/// to the second coordinate.
	/// </summary>
	public override Expression3 Negate()
	{
		if (bwoz())
		{
			return this;
		}
		FieldElement x = bwou();
		if (x.IsZero())
		{
			return this;
		}
		FieldElement lambda = bwov();
		FieldElement z = bwow()[0];
		return new CurvePoint3(bwoo(), x, lambda.Add(z), new FieldElement[1] { z });
	}
}
/// <summary>
/// Holds four float sides. The constructor and ToString use the order left, top, right, bottom,
/// unlike the top, right, bottom, left order of HtmlTableStyles.WritePadding.
/// </summary>
internal sealed class PaddingValues
{
	internal float Left;

	internal float Top;

	internal float Right;

	internal float Bottom;

	internal PaddingValues(float left, float top, float right, float bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	public override string ToString()
	{
		return string.Format(StringTable2.Lookup(-2076760137), Left, Top, Right, Bottom);
	}
}
/// <summary>
/// Passes five fixed lookup strings to ResourceBase and adds nothing else.
/// </summary>
internal sealed class DefaultProfile3 : ResourceBase
{
	internal DefaultProfile3()
		: base(StringTable2.Lookup(-2076429192), StringTable2.Lookup(-2076439045), StringTable2.Lookup(-2076439493), StringTable2.Lookup(-2076439425), StringTable2.Lookup(-2076439375))
	{
	}
}
/// <summary>
/// Derives a salt, a vector and a key from two passwords, a spin count and an encryption salt, then
/// uses them to build a layout writer and 16-byte per-block headers.
/// </summary>
internal sealed class KeyDerivedCipher : ContentFactory
{
	private readonly byte[] initialVector;

	private readonly int spinCount;

	private readonly byte[] salt;

	private readonly byte[] key;

	/// <summary>
	/// Order matters: the salt needs both padded passwords, the vector needs the salt and spin
	/// count, and the key needs the vector.
	/// </summary>
	public KeyDerivedCipher(int iterations, string password, string additionalPassword, IBinaryValue encryptionSalt)
	{
		byte[] bPassword = CreatePasswordBuf(password);
		byte[] passwordBuf = CreatePasswordBuf(additionalPassword);
		spinCount = iterations;
		salt = CreateSalt(bPassword, passwordBuf);
		initialVector = CreateInitialVector(encryptionSalt, bPassword, salt, spinCount);
		key = CreateKey(encryptionSalt, initialVector);
	}

	private static readonly byte[] PasswordPadding = new byte[32];

	/// <summary>
	/// Strings failing StringHelper.IsValid use ArrayUtil2.ctko, and others are UTF-8 encoded. The
	/// result is always 32 bytes: longer input keeps its first 32 bytes and shorter input is filled
	/// from PasswordPadding. Example: "hello" gives 5 encoded bytes followed by 27 padding bytes.
	/// </summary>
	private static byte[] CreatePasswordBuf(string s)
	{
		byte[] array = ((!StringHelper.IsValid(s)) ? ArrayUtil2.ctko : Encoding.UTF8.GetBytes(s));
		byte[] array2 = new byte[32];
		Array.Copy(array, 0, array2, 0, Math.Min(array.Length, 32));
		if (array.Length < 32)
		{
			Array.Copy(PasswordPadding, 0, array2, array.Length, 32 - array.Length);
		}
		return array2;
	}

	/// <summary>
	/// The additional password buffer is hashed with Sha256 51 times in all, and the first 16 bytes
	/// of the last hash key a transform of the main password buffer into a 32-byte result. Rounds 1
	/// to 19 rekey with those bytes XORed with the round number and transform the result again, for
	/// 20 passes in total.
	/// </summary>
	private static byte[] CreateSalt(byte[] bPassword, byte[] passwordBuf)
	{
		byte[] array = BlobHasher.fbyj(CipherId.Sha256, passwordBuf);
		for (int i = 0; i < 50; i++)
		{
			array = BlobHasher.fbyj(CipherId.Sha256, array);
		}
		byte[] array2 = new byte[16];
		byte[] array3 = new byte[32];
		CryptoTransform2 transform = new CryptoTransform2();
		Array.Copy(array, array2, 16);
		transform.dzzm(array2);
		transform.dzzl(bPassword, array3);
		for (int j = 1; j < 20; j++)
		{
			for (int k = 0; k < array2.Length; k++)
			{
				array2[k] = (byte)(array[k] ^ (byte)j);
			}
			transform.dzzm(array2);
			transform.dzzl(array3);
		}
		return array3;
	}

	/// <summary>
	/// The spin count is hashed as four little-endian bytes after the password and salt and before
	/// the encryption salt; for example, 100000 (0x000186A0) becomes A0 86 01 00. The 16-byte
	/// output is then rehashed 50 times with BlobHasher.
	/// </summary>
	private static byte[] CreateInitialVector(IBinaryValue ESalt, byte[] bPassword, byte[] bSalt, int nSpinCount)
	{
		BlockCipher4 cipher = CryptoFactory2.chdl(CipherId.Sha256);
		byte[] value = new byte[4]
		{
			(byte)nSpinCount,
			(byte)(nSpinCount >> 8),
			(byte)(nSpinCount >> 16),
			(byte)(nSpinCount >> 24)
		};
		cipher.bkxc(bPassword, 0, bPassword.Length);
		cipher.bkxc(bSalt, 0, bSalt.Length);
		cipher.bkxc(value, 0, 4);
		cipher.bkxc(ESalt.bezv(), 0, ESalt.bezv().Length);
		byte[] array = new byte[16];
		cipher.bkxc(array, 0);
		for (int i = 0; i < 50; i++)
		{
			array = BlobHasher.fbyj(CipherId.Sha256, array);
		}
		return array;
	}

	public override ImageHeaderWriter GetLayout(ElementContext context)
	{
		return ImageHeaderWriter.Create(context, spinCount, salt, key);
	}

	/// <summary>
	/// Each header hashes the vector, five bytes from BlockEncryptionIntialization with l as block
	/// number and f as block size, and four zero bytes, keeping 16 bytes of output.
	/// </summary>
	public override IDataSource GetLayoutAt(int l, int f)
	{
		byte[] array = BlockEncryptionIntialization(l, f);
		byte[] array2 = new byte[4];
		BlockCipher4 cipher = CryptoFactory2.chdl(CipherId.Sha256);
		cipher.bkxc(initialVector, 0, initialVector.Length);
		cipher.bkxc(array, 0, array.Length);
		cipher.bkxc(array2, 0, array2.Length);
		byte[] header = new byte[16];
		cipher.bkxc(header, 0);
		return new IDataSource(header);
	}

	/// <summary>
	/// Keeps only the low 24 bits of blockNumber and the low 16 bits of blockSize, little-endian.
	/// Example: block 70000 (0x011170) with size 512 gives 70 11 01 00 02, and block 16777216
	/// encodes the same as block 0.
	/// </summary>
	private static byte[] BlockEncryptionIntialization(int blockNumber, int blockSize)
	{
		return new byte[5]
		{
			(byte)blockNumber,
			(byte)(blockNumber >> 8),
			(byte)(blockNumber >> 16),
			(byte)blockSize,
			(byte)(blockSize >> 8)
		};
	}

	/// <summary>
	/// The encryption salt is hashed after PasswordPadding, and the first 16 bytes key 20 transform
	/// rounds, with the rekey bytes XORed with the round number. The rekey buffer is 16 bytes, so
	/// rounds 1 to 19 use only the first 16 bytes of the vector.
	/// </summary>
	private static byte[] CreateKey(IBinaryValue ESalt, byte[] bSalt)
	{
		byte[] buffer = new byte[16];
		BlockCipher4 cipher = CryptoFactory2.chdl(CipherId.Sha256);
		cipher.bkxc(PasswordPadding, 0, PasswordPadding.Length);
		cipher.bkxc(ESalt.bezv(), 0, ESalt.bezv().Length);
		cipher.bkxc(buffer, 0);
		byte[] array = new byte[16];
		CryptoTransform2 transform = new CryptoTransform2();
		// Here bSalt is the vector from CreateInitialVector, as passed by the constructor, and its
		// full length keys the first transform pass.
		transform.dzzm(bSalt, 0, bSalt.Length);
		transform.dzzl(buffer, array);
		byte[] array2 = new byte[16];
		for (int i = 1; i < 20; i++)
		{
			for (int j = 0; j < array2.Length; j++)
			{
				array2[j] = (byte)(bSalt[j] ^ (byte)i);
			}
			transform.dzzm(array2);
			transform.dzzl(array);
		}
		// The 16-byte result is copied into the start of a 32-byte array, which GetLayout later
		// passes on as key.
		byte[] array3 = new byte[32];
		Array.Copy(array, 0, array3, 0, 16);
		return array3;
	}
}
