/*
 * Merges three per-key property values into one evaluation result for a composite matcher. Combine
 * resolves each of the three keys through ResolveValue, which turns a value equal to its parser's
 * default into the Default marker. It then collapses the three: all Default gives Initial, all
 * Inherit gives Inherit, and otherwise the non-default values are listed in left, right, extra
 * order. GetColumns exposes the same three keys and caches the array after the first call.
 */
using System;

internal abstract class CompoundFilter : CompositeMatcher
{
	private readonly string leftKey;

	private readonly string rightKey;

	private readonly string extraKey;

	private ColumnSpec[] columns;

	protected CompoundFilter(string name, string leftKey, string rightKey, string extraKey) : base(name, false)
	{
		this.leftKey = leftKey;
		this.rightKey = rightKey;
		this.extraKey = extraKey;
	}

	protected override EvalResult Combine(PropertyBag5 properties)
	{
		ValueKind3 leftValue = ResolveValue(properties, this.GetLeftKey());
		ValueKind3 rightValue = ResolveValue(properties, this.GetRightKey());
		ValueKind3 extraValue = ResolveValue(properties, this.GetExtraKey());
		// If any one key is missing, has several values or has no parser, the whole combination
		// returns null, so a partial set never yields a result.
		if (leftValue == null || rightValue == null || extraValue == null)
		{
			return null;
		}
		if (leftValue.IsEqualTo(ValueKind3.Default) && rightValue.IsEqualTo(ValueKind3.Default) && extraValue.IsEqualTo(ValueKind3.Default))
		{
			return new EvalResult(ValueKind3.Initial);
		}
		if (leftValue.IsEqualTo(ValueKind3.Inherit) && rightValue.IsEqualTo(ValueKind3.Inherit) && extraValue.IsEqualTo(ValueKind3.Inherit))
		{
			return new EvalResult(ValueKind3.Inherit);
		}
		ArgumentList3 arguments = new ArgumentList3();
		// Default entries are dropped; for example, left Default, right A and extra B give the
		// two-item list A, B.
		if (!leftValue.IsEqualTo(ValueKind3.Default))
		{
			arguments.Add(leftValue);
		}
		if (!rightValue.IsEqualTo(ValueKind3.Default))
		{
			arguments.Add(rightValue);
		}
		if (!extraValue.IsEqualTo(ValueKind3.Default))
		{
			arguments.Add(extraValue);
		}
		return new EvalResult(arguments);
	}

	private static ValueKind3 ResolveValue(PropertyBag5 properties, string key)
	{
		PropertyItem2 property = properties[key];
		// Only a single value is accepted; zero or several values mean the key cannot be combined.
		if (property == null || property.GetValues().GetCount() != 1)
		{
			return null;
		}
		OperandParser parser = ParserRegistry.GetParser(key);
		if (parser == null)
		{
			return null;
		}
		ValueKind3 value = property.GetValues().GetFirst();
		if (object.Equals(parser.GetDefaultValue(), value))
		{
			return ValueKind3.Default;
		}
		return value;
	}

	protected override ColumnSpec[] GetColumns()
	{
		if (this.columns != null)
		{
			return this.columns;
		}
		this.columns = new ColumnSpec[]
		{
			new ColumnSpec(this.GetLeftKey(), false),
			new ColumnSpec(this.GetRightKey(), false),
			new ColumnSpec(this.GetExtraKey(), false)
		};
		return this.columns;
	}

	protected string GetLeftKey()
	{
		return this.leftKey;
	}

	protected string GetRightKey()
	{
		return this.rightKey;
	}

	protected string GetExtraKey()
	{
		return this.extraKey;
	}
}
