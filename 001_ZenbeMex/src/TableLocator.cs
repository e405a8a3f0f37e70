/*
 * Describes a range relative to the current table cell, above, below, left or right of it, rather
 * than by fixed corners. ParseLocator maps a keyword to a direction and checks whether the current
 * cell sits at that edge. Enumeration is handed to CellWalker.Create, and the range reports no
 * start or end.
 */
using System;
using System.Collections;
using ZenbeMex.Tables;

internal sealed partial class TableLocator : IRangeSpan, IEnumerable
{
	internal TableLocator(CursorPosition position, LocatorKind kind)
	{
		this.source = position;
		this.kind = kind;
	}

	internal static ParseOutcome ParseLocator(DocumentContext context, string text, out IRangeSpan range)
	{
		range = null;
		// Upper-casing makes the keyword match case-insensitive. Each direction accepts three
		// keywords, and any other text returns null with range null.
		string a = text.ToUpper();
		LocatorKind kind;
		if (a == StringTable.GetString(1404122411) || a == StringTable.GetString(1404122463) || a == StringTable.GetString(1404122436))
		{
			kind = LocatorKind.Above;
		}
		else if (a == StringTable.GetString(1404122512) || a == StringTable.GetString(1404122500) || a == StringTable.GetString(1404122504))
		{
			kind = LocatorKind.Below;
		}
		else if (a == StringTable.GetString(1404122487) || a == StringTable.GetString(1404122492) || a == StringTable.GetString(1404122464))
		{
			kind = LocatorKind.Left;
		}
		else if (a == StringTable.GetString(1404122555) || a == StringTable.GetString(1404122543) || a == StringTable.GetString(1404122578))
		{
			kind = LocatorKind.Right;
		}
		else
		{
			return null;
		}
		if (context.GetCurrentCell() == null)
		{
			return new ParseError(StringTable.GetString(1404122564));
		}
		CursorPosition position = new CursorPosition(context.GetCurrentCell());
		// At the first row or column, looking up or left is an error. At the last row or column,
		// looking down or right gives a zero-valued success instead of a range.
		switch (kind)
		{
		case LocatorKind.Above:
			if (position.IsFirstRow())
			{
				return new ParseError(StringTable.GetString(1404122596));
			}
			break;
		case LocatorKind.Below:
			if (position.IsLastRow())
			{
				return new ParseSuccess(0.0);
			}
			break;
		case LocatorKind.Left:
			if (position.IsFirstColumn())
			{
				return new ParseError(StringTable.GetString(1404122596));
			}
			break;
		case LocatorKind.Right:
			if (position.IsLastColumn())
			{
				return new ParseSuccess(0.0);
			}
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		range = new TableLocator(position, kind);
		return null;
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return CellWalker.Create(this);
	}

	/// <summary>
	/// HasBounds, IsOrdered and IsExplicit are false, and GetStart and GetEnd return null, so
	/// callers must not read its corners.
	/// </summary>
	bool IRangeSpan.HasBounds()
	{
		return false;
	}

	bool IRangeSpan.IsOrdered()
	{
		return false;
	}

	CursorPosition IRangeSpan.GetStart()
	{
		return null;
	}

	CursorPosition IRangeSpan.GetEnd()
	{
		return null;
	}

	/// <summary>
	/// Follows GetCursorKind: vertical kinds yield a zero-valued success and horizontal kinds yield
	/// EmptyOutcome.Instance.
	/// </summary>
	ParseOutcome IRangeSpan.GetEmptyOutcome()
	{
		switch (this.GetCursorKind())
		{
		case StepOutcome.Empty:
			return EmptyOutcome.Instance;
		case StepOutcome.Zero:
			return new ParseSuccess(0.0);
		default:
			throw new ArgumentOutOfRangeException();
		}
	}

	bool IRangeSpan.IsExplicit()
	{
		return false;
	}

	internal CursorPosition GetSource()
	{
		return this.source;
	}

	internal LocatorKind GetLocatorKind()
	{
		return this.kind;
	}

	internal StepOutcome GetCursorKind()
	{
		LocatorKind locatorKind = this.GetLocatorKind();
		switch (locatorKind)
		{
		case LocatorKind.Above:
		case LocatorKind.Below:
			return StepOutcome.Zero;
		case LocatorKind.Left:
		case LocatorKind.Right:
			return StepOutcome.Empty;
		default:
			throw new ArgumentOutOfRangeException();
		}
	}
}
