/*
 * Supplies default behaviour for expression cells: most capability checks answer false, resolution
 * and validity checks answer true, and binding, simplifying and rewriting return the cell itself.
 * The access, relation and status queries all go through Reduce and forward to the reduced cell
 * when it is a different object, so a subclass that overrides only Reduce gets them without more
 * code. Text comes from Format, which collects AppendTo output, and ToString calls Format with
 * null options. Static helpers pack two ints into one long, as used for cost values.
 */
using System;
using System.Text;

internal abstract class Calculator : Cell2, IEvaluable, IComparable
{
	internal static long Combine(int value1, int value2)
	{
		return ((long)value1 << 32) | (long)value2;
	}

	/// <summary>
	/// Merges two packed values field by field, taking the larger high field and the larger low
	/// field separately; for example Combine(1, 5) and Combine(2, 3) give Combine(2, 5).
	/// </summary>
	internal static long MergeMasked(long a, long b)
	{
		if (a == b)
		{
			return a;
		}
		return Math.Max(a & 0x0FFFFFFF00000000L, b & 0x0FFFFFFF00000000L) | Math.Max(a & 0xFFFFFFFL, b & 0xFFFFFFFL);
	}

	internal static int HighPart(long value)
	{
		return (int)(value >> 32);
	}

	internal static int LowPart(long value)
	{
		// The mask 0xFFFFFFF keeps 28 bits, the same low-field mask that MergeMasked uses.
		return (int)(value & 0xFFFFFFFL);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsLeaf()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsRoot()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsConstant()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsNullable()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsAtomic()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsSimple()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsNegated()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsOperator()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual CellFlags ValueType()
	{
		return (CellFlags)64;
	}

	public virtual CellFlags GetFlagsFor(EvalContext context)
	{
		return ValueType();
	}

	public virtual void Reset()
	{
	}

	public virtual object GetValueFor(EvalContext context)
	{
		return Value();
	}

	public virtual bool IsEmptyFor(EvalContext context)
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsResolved()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsLocked()
	{
		return false;
	}

	public virtual bool IsValidFor(EvalContext context)
	{
		return true;
	}

	public virtual bool IsDefinedFor(EvalContext context)
	{
		return true;
	}

	public virtual bool IsRequiredFor(EvalContext context)
	{
		return true;
	}

	public virtual long GetCost(EvalContext context, CellFlags flags)
	{
		// The default cost equals Combine(1, 1), one in each half.
		return 4294967297L;
	}

	public virtual Cell2 Simplify(EvalContext context)
	{
		return this;
	}

	public virtual Cell2 Reduce(EvalContext context)
	{
		return this;
	}

	public virtual Cell2 Bind(int[] result, EvalContext context, bool flag)
	{
		// Callers must pass an array of at least two slots; the default reports 1 in both.
		result[0] = 1;
		result[1] = 1;
		return this;
	}

	public virtual Cell2 BindSimple(int[] result, EvalContext context)
	{
		result[0] = 1;
		return this;
	}

	public virtual Cell2 BindDefault(int[] result, EvalContext context)
	{
		result[0] = 1;
		return this;
	}

	public virtual NumberValue CheckAccess(EvalContext context, ArgFlags flags)
	{
		// A null reduction gives null, unless ValueFactory2.IsFlag4Set accepts the flags, in which
		// case a fixed value comes back instead.
		Cell2 reduced = Reduce(context);
		if (reduced == null)
		{
			if (ValueFactory2.IsFlag4Set(flags))
			{
				return NumberValue.axds;
			}
			return null;
		}
		// Forward only when Reduce produced a different cell; forwarding to this cell would
		// recurse without end, so the unreduced case yields null.
		if ((object)reduced != this)
		{
			return reduced.CheckAccess(context, flags);
		}
		return null;
	}

	public virtual SortKey GetRelation(EvalContext context)
	{
		Cell2 reduced = Reduce(context);
		if (reduced != null)
		{
			if ((object)reduced != this)
			{
				return reduced.GetRelation(context);
			}
			return null;
		}
		return null;
	}

	public virtual BoolValue GetStatus(EvalContext context)
	{
		Cell2 reduced = Reduce(context);
		if (reduced == null)
		{
			// Unlike GetRelation, a null reduction here yields a fixed status value rather than
			// null.
			return BoolValue.ayqy;
		}
		if ((object)reduced != this)
		{
			return reduced.GetStatus(context);
		}
		return null;
	}

	public virtual ICursor WrapAs(EvalContext context, CellFlags flags)
	{
		// Presents this single cell as a scalar cursor whatever the flags are.
		return new ScalarTensorWrapper(this);
	}

	public virtual string Format(FormatOptions2 options)
	{
		StringBuilder stringBuilder = new StringBuilder();
		AppendTo(stringBuilder, options);
		return stringBuilder.ToString();
	}

	public override string ToString()
	{
		return Format(null);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsDirty()
	{
		return false;
	}

	public virtual void Apply(bool value)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual CacheEntry Scope()
	{
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void SetScope(CacheEntry value)
	{
	}

	public virtual bool IsCompatible(EvalContext context, int row)
	{
		return false;
	}

	public virtual CellFlags3 Evaluate(EvalContext context, bool limit)
	{
		return (CellFlags3)3;
	}

	public virtual bool IsInRange(EvalContext context, int row, int column, bool horizontal)
	{
		return false;
	}

	public virtual bool Matches(EvalContext context, bool active)
	{
		return false;
	}

	public virtual Cell2 WithFlag(bool flag)
	{
		return this;
	}

	public virtual void Invalidate()
	{
	}

	public virtual Result GetKindFor(EvalContext context, CellFlags flags)
	{
		return (Result)0;
	}

	public virtual Cell2 Rewrite(EvalContext context, int row, Workbook workbook)
	{
		return this;
	}

	public virtual bool MatchesValue(Cell2 other)
	{
		// Cells of different kinds never match; values then compare with Equals, and two null
		// values count as equal.
		if (other.Kind() != Kind())
		{
			return false;
		}
		object obj = Value();
		object obj2 = other.Value();
		if (obj != null)
		{
			if (obj2 == null)
			{
				return false;
			}
			if (!obj.Equals(obj2))
			{
				return false;
			}
		}
		else if (obj2 != null)
		{
			return false;
		}
		return true;
	}

	public virtual Cell2 Intersect(Cell2 other)
	{
		// The intersection of matching cells is this cell; otherwise null.
		if (MatchesValue(other))
		{
			return this;
		}
		return null;
	}

	public virtual int CompareTo(object obj)
	{
		// Comparison is unsupported by default and always throws a formula error.
		throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187802208));
	}

	public virtual Cell2 ApplyVisitor(IVisitor2 visitor)
	{
		// With a nonzero index offset the visitor only walks the cell and the cell is kept;
		// otherwise the visitor may replace it through RewriteExpression.
		if (visitor.GetIndexOffset() != 0)
		{
			Visit(visitor);
			return this;
		}
		return visitor.RewriteExpression(this);
	}

	public virtual void Visit(IVisitor2 visitor)
	{
	}

	public abstract void AppendTo(StringBuilder builder, FormatOptions2 options);

	[System.Runtime.CompilerServices.SpecialName]
	public abstract byte ValueKind();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract ValueKind4 Kind();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract object Value();

	public abstract Expression2 ResolveAs(EvalContext2 context);
}
