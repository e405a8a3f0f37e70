/// <summary>
/// Chooses the characters that draw the borders between cells of a text table. The constructor
/// replaces any null glyph set or settings object with a default, so later calls never see a null
/// field. The edge and run methods compare two neighbouring cells: if both are the same cell there
/// is no border, otherwise a separator glyph or a blank is chosen. Junction resolution builds four
/// arms from the cells around a corner, then asks three glyph sets in turn for a matching glyph.
/// </summary>
internal sealed class CellBorderRenderer
{
	private readonly BoxStyle2 cornerGlyphs;

	private readonly LineDrawingStyle fallbackGlyphs;

	private readonly BorderSymbols lineGlyphs;

	private readonly FlagSet2 settings;

	public CellBorderRenderer(BoxStyle2 corners, LineDrawingStyle fallback, BorderSymbols lines, FlagSet2 flags)
	{
		cornerGlyphs = ((corners == null) ? BoxStyle2.DefaultStyle : corners);
		fallbackGlyphs = ((fallback == null) ? LineDrawingStyle.Ascii : fallback);
		lineGlyphs = ((lines == null) ? BorderSymbols.AsciiSymbols : lines);
		settings = ((flags == null) ? FlagSet2.DefaultFlags : flags);
	}

	public BoxStyle2 GetCornerGlyphs()
	{
		return cornerGlyphs;
	}

	public LineDrawingStyle GetFallbackGlyphs()
	{
		return fallbackGlyphs;
	}

	public BorderSymbols GetLineGlyphs()
	{
		return lineGlyphs;
	}

	public FlagSet2 GetRenderSettings()
	{
		return settings;
	}

	public static bool CellsEqual(TableCell first, TableCell second)
	{
		// Reference comparison, so two nulls or the same instance count as equal.
		if ((object)first == second)
		{
			return true;
		}
		if (first == null || second == null)
		{
			return false;
		}
		// Two separate instances count as the same cell when their row, column and both spans all
		// match.
		return first.GetRow() == second.GetRow() && first.GetRowSpan() == second.GetRowSpan() && first.GetColumn() == second.GetColumn() && first.GetColumnSpan() == second.GetColumnSpan();
	}

	public char ResolveEdgeCharacter(TableCell left, TableCell right)
	{
		if (CellsEqual(left, right))
		{
			// NUL, distinct from the blank returned below, marks that both sides belong to one
			// cell.
			return '\0';
		}
		if (HasVerticalSeparator(left, right))
		{
			return fallbackGlyphs.GetVertical();
		}
		return ' ';
	}

	public string HorizontalRun(TableCell upper, TableCell lower, int length)
	{
		if (CellsEqual(upper, lower))
		{
			return string.Empty;
		}
		if (length > 0)
		{
			// A length of zero or less returns an empty string, even when the cells differ.
			return new string(HasHorizontalSeparator(upper, lower) ? fallbackGlyphs.GetHorizontal() : ' ', length);
		}
		return string.Empty;
	}

	public char ResolveJunctionGlyph(TableCell topLeft, TableCell topRight, TableCell bottomLeft, TableCell bottomRight)
	{
		// An arm is drawn only when its two cells differ and a separator exists between them. For
		// example, a top-left cell that spans both rows equals the bottom-left cell, so the left
		// arm is false.
		bool left = !CellsEqual(topLeft, bottomLeft) && HasHorizontalSeparator(topLeft, bottomLeft);
		bool right = !CellsEqual(topRight, bottomRight) && HasHorizontalSeparator(topRight, bottomRight);
		bool up = !CellsEqual(topLeft, topRight) && HasVerticalSeparator(topLeft, topRight);
		bool down = !CellsEqual(bottomLeft, bottomRight) && HasVerticalSeparator(bottomLeft, bottomRight);
		// A NUL result means the glyph set has no glyph for this arm pattern; the line set is
		// tried first, then the corner set, then the fallback set, and a blank is used if none has
		// one.
		char glyph = lineGlyphs.GetJunction(left, up, right, down);
		if (glyph == '\0')
		{
			glyph = cornerGlyphs.GetJunction(left, up, right, down);
		}
		if (glyph == '\0')
		{
			glyph = fallbackGlyphs.GetJunction(left, up, right, down);
		}
		if (glyph == '\0')
		{
			return ' ';
		}
		return glyph;
	}

	private bool HasVerticalSeparator(TableCell left, TableCell right)
	{
		bool flag = left != null && left.GetStyle().HasRightBorder();
		bool flag2 = right != null && right.GetStyle().HasLeftBorder();
		bool flag3 = left != null || right != null;
		// With the fourth flag off, a border appears wherever at least one side has a cell,
		// whatever its style. With the flag on, only a right or left border in a cell's style
		// counts. When both cells are null, the result is false in both modes.
		if (!GetRenderSettings().GetFourthFlag())
		{
			return flag3;
		}
		return flag || flag2;
	}

	private bool HasHorizontalSeparator(TableCell upper, TableCell lower)
	{
		// Same rule as the vertical case, using the upper cell's bottom border and the lower
		// cell's top border.
		bool flag = upper != null && upper.GetStyle().HasBottomBorder();
		bool flag2 = lower != null && lower.GetStyle().HasTopBorder();
		bool flag3 = upper != null || lower != null;
		if (!GetRenderSettings().GetFourthFlag())
		{
			return flag3;
		}
		return flag || flag2;
	}
}
