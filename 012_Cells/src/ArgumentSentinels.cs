/*
 * A single shared instance stands for an empty, null-valued operand. It reports a null kind and a
 * null value, counts as atomic, formats as an empty string, and resolves to
 * EmptyArgument.Instance.
 */
using System.Text;

internal sealed class ArgumentSentinels : Calculator
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal static readonly ArgumentSentinels Instance = new ArgumentSentinels();

	public override void AppendTo(StringBuilder builder, FormatOptions2 options)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte ValueKind()
	{
		return 22;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ValueKind4 Kind()
	{
		return ValueKind4.Null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object Value()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool IsAtomic()
	{
		return true;
	}

	public override object GetValueFor(EvalContext context)
	{
		return null;
	}

	public override NumberValue CheckAccess(EvalContext context, ArgFlags flags)
	{
		if (ValueFactory2.IsFlag4Set(flags))
		{
			return NumberValue.Zero;
		}
		return null;
	}

	public override SortKey GetRelation(EvalContext context)
	{
		return SortKey.Empty;
	}

	public override BoolValue GetStatus(EvalContext context)
	{
		return BoolValue.Empty;
	}

	public override string Format(FormatOptions2 options)
	{
		return string.Empty;
	}

	public override string ToString()
	{
		return string.Empty;
	}

	/// <summary>
	/// Any atomic cell matches. Intersect likewise returns this sentinel for an atomic cell; a
	/// non-atomic cell gives no match and a null intersection.
	/// </summary>
	public override bool MatchesValue(Cell2 cell)
	{
		return cell.IsAtomic();
	}

	public override Cell2 Intersect(Cell2 cell)
	{
		if (cell.IsAtomic())
		{
			return this;
		}
		return null;
	}

	public override Expression2 ResolveAs(EvalContext2 context)
	{
		return EmptyArgument.Instance;
	}

	/// <summary>
	/// Only this same instance compares equal. Every other object, null included, gets 1, so the
	/// sentinel sorts after everything else.
	/// </summary>
	public override int CompareTo(object other)
	{
		if (this == other)
		{
			return 0;
		}
		return 1;
	}
}
