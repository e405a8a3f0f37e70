/*
 * Gives a formula function call access to its evaluation context and arguments. The call's own
 * value is computed lazily and cached. GetValue builds the expression once, evaluates it, and
 * stores the result. SetValue can supply the value beforehand, and then no expression is built.
 * GetItem and GetRange convert individual arguments into scalars or jagged arrays for the caller.
 */
using System;

internal sealed class ExpressionEvaluator2
{
	internal ExpressionEvaluator2(EvalContext ctx, FormulaFunctionContext iterator)
	{
		this.context = ctx;
		this.functionContext = iterator;
		this.arguments = iterator.GetArguments();
		this.valueSet = false;
	}

	public object GetValue()
	{
		// The value is computed at most once. It is skipped when SetValue was called, or when an
		// expression already exists, in which case cachedValue is returned as is.
		if (!this.valueSet && this.expression == null)
		{
			CalcChain calcChain = this.context.Engine.Options.ActiveChain;
			try
			{
				CalculationOptions calculationOptions = this.context.Engine.Options;
				// The active calc chain is cleared while the expression is built. The finally
				// block restores it even if BuildExpression throws.
				calculationOptions.ActiveChain = null;
				Cell2 cell = this.functionContext.BuildExpression(this.context);
				this.expression = cell;
			}
			finally
			{
				this.context.Engine.Options.ActiveChain = calcChain;
			}
			if (this.expression == null)
			{
				// A null build result is replaced with the empty sentinel, so the evaluation step
				// below always has an expression.
				this.expression = ArgumentSentinels.Empty2;
			}
			this.cachedValue = this.expression.GetValueFor(this.context);
		}
		return this.cachedValue;
	}

	public void SetValue(object value)
	{
		this.valueSet = true;
		this.cachedValue = value;
	}

	public Workbook GetSchema()
	{
		return this.context.Engine.Workbook;
	}

	public Worksheet3 GetSettings()
	{
		return this.context.Worksheet;
	}

	public int GetRowCount()
	{
		// Returns the context's row index.
		return this.context.Row;
	}

	public int GetPageSize()
	{
		// Returns the context's column index, narrowed to int.
		return (int)this.context.Column;
	}

	public CellEditor CreateFormat()
	{
		return this.context.Sheet.GetEditor(this.context.Row, (int)this.context.Column);
	}

	internal FunctionInfo4 GetSourceInfo()
	{
		return this.functionContext.GetFunctionInfo();
	}

	public string GetSourceName()
	{
		return this.functionContext.GetFunctionInfo().GetName();
	}

	public int GetSourceCount()
	{
		return this.functionContext.GetArgumentCount();
	}

	public object GetItem(int i)
	{
		Cell2 cell = this.arguments[i];
		if (cell.ValueType() == CellFlags.Area)
		{
			// Area arguments that are negated or function-kind are simplified first, so they can
			// resolve to a plain value or array below.
			if (cell.IsNegated() || cell.Kind() == ValueKind4.Function)
			{
				cell = cell.Simplify(this.context);
			}
		}
		if (cell.IsSimple() || cell.IsResolved())
		{
			return cell.GetValueFor(this.context);
		}
		// An array argument is viewed as values. A 1x1 view is returned as a scalar; anything
		// larger becomes a jagged array.
		if (cell.ValueType() == CellFlags.Array)
		{
			ICursor cursor = cell.WrapAs(this.context, CellFlags.Value);
			if (cursor.IsSingleCell())
			{
				return cursor.GetValue(0, 0).GetValueFor(this.context);
			}
			return ArrayViewFactory.ToJaggedArray(cursor, this.context, true);
		}
		return this.arguments[i].GetValueFor(this.context);
	}

	public object[][] GetRange(int i, int row, int columnCount)
	{
		ICursor cursor = ArrayViewFactory.CreateView(this.arguments[i], this.context);
		object[][] array = ArrayViewFactory.ToJaggedArrayRange(cursor, this.context, false, row, columnCount);
		((ComponentBase)cursor).SetFlag(true);
		return array;
	}

	public string GetItemText(int i)
	{
		return this.arguments[i].Format(this.context.GetCachedResolver());
	}

	internal readonly EvalContext context;

	private readonly FormulaFunctionContext functionContext;

	private readonly Cell2[] arguments;

	internal bool valueSet;

	internal object cachedValue;

	internal Cell2 expression;
}
