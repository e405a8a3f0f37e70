/*
 * Stores a drawing entry's placement, anchor, offset, print and enable flags, together with an
 * optional formula and array formula tied to its owning element. Formula text goes through
 * NormalizeFormula before it is parsed against the owner's context. A per-cell cache is created
 * lazily by EnsureCache or rebuilt in CopyFrom.
 */
using System;
using Aspose.Cells.GridDesktop;

internal sealed class FormulaCell : PixelEntry
{
	private CaseKind placement = CaseKind.Move;

	private ImageKind anchor = ImageKind.Absolute;

	private double offset;

	[TrackedAttribute]
	private ElementSpec owner;

	private CellExpression formula;

	private CellExpression arrayFormula;

	private eyb cache;

	private bool enabled = true;

	internal bool isEnabledDefault = true;

	private bool printable = true;

	internal FormulaCell(ElementSpec source, bool isEnabled)
		: base(source.avuy().abqy(), source)
	{
		owner = source;
		// Going through the setter clears isEnabledDefault, so only the one-argument constructor
		// leaves it true.
		Enabled(isEnabled);
	}

	internal FormulaCell(ElementSpec source)
		: base(source.avuy().abqy(), source)
	{
		owner = source;
	}

	internal void CopyFrom(FormulaCell source, CopyContext context)
	{
		auzb(source, context);
		placement = source.placement;
		offset = source.offset;
		anchor = source.anchor;
		arrayFormula = source.arrayFormula;
		formula = source.formula;
		printable = source.printable;
		enabled = source.enabled;
		// The cache is not shared: a new one is built for this cell's owner and then filled from
		// the source cache. isEnabledDefault keeps its own value because enabled is assigned
		// directly rather than through the setter.
		if (source.cache != null)
		{
			cache = new eyb(owner.avwa().adis().bqsk(), this, cdd.Shape);
			cache.awst(source.cache, context);
		}
	}

	public CaseKind Placement()
	{
		return placement;
	}

	public void Placement(CaseKind value)
	{
		placement = value;
	}

	public ImageKind Anchor()
	{
		return anchor;
	}

	public void Anchor(ImageKind value)
	{
		anchor = value;
	}

	internal void Anchor2(ImageKind value)
	{
		anchor = value;
	}

	public double Offset()
	{
		return offset;
	}

	public void Offset(double value)
	{
		// Negative offsets are rejected here, while Offset2 sets the field without this check.
		if (value < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-187722642));
		}
		offset = value;
	}

	internal void Offset2(double value)
	{
		offset = value;
	}

	internal bool Enabled()
	{
		return enabled;
	}

	internal void Enabled(bool value)
	{
		enabled = value;
		isEnabledDefault = false;
	}

	public bool Printable()
	{
		return printable;
	}

	public void Printable(bool value)
	{
		printable = value;
	}

	public string Formula()
	{
		if (formula == null)
		{
			return null;
		}
		return formula.GetDisplayText();
	}

	public void Formula(string value)
	{
		string text = NormalizeFormula(value);
		if (text == null || text == string.Empty)
		{
			formula = null;
		}
		else
		{
			formula = new CellExpression(owner.avuy().abqy(), text, null);
		}
	}

	/// <summary>
	/// Trims whitespace and strips one leading '=', returning null when nothing remains. For
	/// example, "  =SUM(A1) " becomes "SUM(A1)", "=" becomes null and "==A1" keeps "=A1". A null
	/// result makes the setters clear the stored expression.
	/// </summary>
	private string NormalizeFormula(string value)
	{
		if (value == null)
		{
			return null;
		}
		value = value.Trim();
		if (value == null || value == string.Empty)
		{
			return null;
		}
		if (value[0] == '=')
		{
			value = value.Substring(1);
		}
		if (value == null || value == string.Empty)
		{
			return null;
		}
		return value;
	}

	internal CellExpression ParsedFormula()
	{
		return formula;
	}

	internal void ParsedFormula(CellExpression value)
	{
		formula = value;
	}

	public string ArrayFormula()
	{
		if (arrayFormula == null)
		{
			return null;
		}
		return arrayFormula.GetDisplayText();
	}

	public void ArrayFormula(string value)
	{
		string text = NormalizeFormula(value);
		if (text == null || text == string.Empty)
		{
			arrayFormula = null;
		}
		else
		{
			arrayFormula = new CellExpression(owner.avuy().abqy(), text, null);
		}
	}

	internal CellExpression ParsedArrayFormula()
	{
		return arrayFormula;
	}

	internal void ParsedArrayFormula(CellExpression value)
	{
		arrayFormula = value;
	}

	internal ElementSpec GetOwner()
	{
		return owner;
	}

	internal eyb EnsureCache()
	{
		// Created on the first request and reused on every later call.
		if (cache == null)
		{
			cache = new eyb(owner.avwa().adis().bqsk(), this, cdd.Shape);
		}
		return cache;
	}
}
