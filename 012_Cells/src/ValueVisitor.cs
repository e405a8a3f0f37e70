/*
 * Maps a cell value to a ValueMatcher. Dispatch reads the cell's data type, casts the cell to the
 * matching value class and calls the visitor for that type. The number, boolean, error and empty
 * visitors wrap the value in a default operand that subclasses may override, while text handling
 * is left abstract.
 */
using System;

internal abstract class ValueVisitor : ComparerKind
{
	public abstract ValueMatcher VisitText(byte type, SortKey value, EvalContext context);

	public abstract ValueMatcher VisitTextValue(byte type, string value, EvalContext context);

	public virtual ValueMatcher VisitNumber(byte type, double value, EvalContext context)
	{
		return new DoubleLiteralOperand(type, value);
	}

	public virtual ValueMatcher VisitBoolean(byte type, bool value, EvalContext context)
	{
		return new BooleanValue(type, value);
	}

	public virtual ValueMatcher VisitError(byte type, ErrorValue value, EvalContext context)
	{
		return new ByteValueType(type, value);
	}

	public virtual ValueMatcher VisitEmpty(byte type, EvalContext context)
	{
		return new ExpressionNode3(type);
	}

	public virtual ValueMatcher Dispatch(byte type, Cell2 cell, EvalContext context)
	{
		switch (cell.DataType())
		{
		case ValueKind4.Null:
			return this.VisitEmpty(type, context);
		case ValueKind4.String:
			return this.VisitText(type, (SortKey)cell, context);
		case ValueKind4.Error:
			return this.VisitError(type, (ErrorValue)cell, context);
		case ValueKind4.Double:
			return this.VisitNumber(type, ((NumberValue)cell).GetNumber(), context);
		case ValueKind4.Boolean:
			return this.VisitBoolean(type, ((BoolValue)cell).GetBoolean(), context);
		}
		// Any other data type throws a FormulaException whose message ends with the cell's text.
		string text = StringPool.Lookup(-187794864);
		Cell2 current = cell;
		throw new FormulaException(ErrorKind.UnexpectedValue, text + ((current == null) ? null : current.ToString()));
	}
}
