/*
 * Base for operator nodes in a cell expression tree. Such a node has no value of its own: it
 * reports itself as an unresolved, locked operator. To evaluate or reduce, it first simplifies
 * itself through Simplify and delegates to the result. Emit picks how an operand is wrapped for
 * evaluation, based on the context flags and the operand type.
 */
using System.Text;

internal abstract class Container2 : Calculator
{
	public abstract bool IsConstant2();

	public abstract int GetPriority();

	public abstract string GetText();

	public abstract void AppendTo2(StringBuilder builder, FormatOptions2 options);

	public override void Invalidate()
	{
	}

	public override bool IsNegated()
	{
		return true;
	}

	public override ValueKind4 Kind()
	{
		return ValueKind4.Operator;
	}

	public override object Value()
	{
		return null;
	}

	/// <summary>
	/// If Simplify returns this same node, nothing could be reduced, so there is no value and null
	/// is returned. Delegating in that case would recurse forever.
	/// </summary>
	public override object GetValueFor(EvalContext context)
	{
		Cell2 cell = Simplify(context);
		if (cell == this)
		{
			return null;
		}
		return cell.GetValueFor(context);
	}

	public override Cell2 Reduce(EvalContext context)
	{
		Cell2 cell = Simplify(context);
		if (cell == this)
		{
			return this;
		}
		return cell.Reduce(context);
	}

	public override bool IsResolved()
	{
		return false;
	}

	public override bool IsLocked()
	{
		return true;
	}

	internal ICursor Emit(Cell2 operand, EvalContext context, CellFlags flags)
	{
		// A range request in a calculated context needs a range wrapper. While deferred, deferral
		// is switched off for the wrap and then set back on.
		if (context.IsCalculated && flags == CellFlags.Range)
		{
			if (context.IsDeferred)
			{
				context.IsDeferred = false;
				ICursor result = operand.WrapAs(context, CellFlags.Range);
				context.IsDeferred = true;
				return result;
			}
			return operand.WrapAs(context, CellFlags.Range);
		}
		// Array formulas and range-typed operands are wrapped as references; anything else is
		// treated as a single scalar.
		if (context.IsArrayFormula || operand.ValueType() == CellFlags.Range)
		{
			return operand.WrapAs(context, CellFlags.Reference);
		}
		return new ScalarTensorWrapper(operand);
	}
}
