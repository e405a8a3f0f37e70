/*
 * Keeps a mutable set of element style settings: hidden and locked flags, a quote style, a size
 * and a case origin. Size starts at 10 pt and the quote style at DoubleQuote. SetSize and
 * SetOrigin check their input before storing it. IsDefault reports whether all five settings still
 * hold their baseline values.
 */
using System;
using System.ComponentModel;

internal sealed class ElementStyleState
{
	private CaseMode origin;

	private bool hidden;

	private bool locked;

	private CssLength2 size = ElementStyleState.DefaultSize;

	private QuoteStyle kind = QuoteStyle.DoubleQuote;

	public bool IsHidden()
	{
		return this.hidden;
	}

	public void SetHidden(bool value)
	{
		this.hidden = value;
	}

	public bool IsLocked()
	{
		return this.locked;
	}

	public void SetLocked(bool value)
	{
		this.locked = value;
	}

	public QuoteStyle GetKind()
	{
		return this.kind;
	}

	public void SetKind(QuoteStyle value)
	{
		this.kind = value;
	}

	public CssLength2 GetSize()
	{
		return this.size;
	}

	public void SetSize(CssLength2 value)
	{
		if (value.dti())
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678674046), value.ltl(), StringTable.Lookup(678673995));
		}
		this.size = value;
	}

	public CaseMode GetOrigin()
	{
		return this.origin;
	}

	public void SetOrigin(CaseMode value)
	{
		if (!Enum.IsDefined(value.GetType(), value))
		{
			// Rejects numeric values that match no CaseMode member, such as a value cast from an
			// out-of-range integer.
			throw new InvalidEnumArgumentException(StringTable.Lookup(678437576), (int)((byte)value), value.GetType());
		}
		this.origin = value;
	}

	public bool IsDefault()
	{
		// This is true only when the origin is CaseMode.Original, besides the other four checks.
		return this.size == ElementStyleState.DefaultSize && !this.IsHidden() && !this.IsLocked() && this.kind == QuoteStyle.DoubleQuote && this.origin == CaseMode.Original;
	}

	internal ElementStyleState()
	{
	}

	private static readonly CssLength2 DefaultSize = CssLength2.dsz(10, CssLength2.Unit.Pt);
}
