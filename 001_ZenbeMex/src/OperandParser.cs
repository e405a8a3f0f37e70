/// <summary>
/// Base for property parsers. CreateProperty turns a lone inherit or initial keyword into that
/// value and otherwise asks the subclass Evaluate, wrapping a non-null result as a NamedAttribute.
/// ProcessNodes returns null when the subclass rejects the arguments. At apply time, ApplyContext
/// swaps a non-empty value flagged as default for the parser's default value before evaluating. The
/// default Evaluate calls ResolveRelativeSize, which converts a single relative number to points
/// using the current and root font sizes. A null default makes CreateDefaultProperty return null.
/// </summary>
internal abstract class OperandParser : DocumentVisitor7
{
	private readonly EvalResult defaultValue;

	internal abstract PropertyItem2 Evaluate(ArgumentList3 arguments, int start, bool isImportant, bool strict, out int consumed);

	protected abstract EvalResult Evaluate(ArgumentList3 arguments, bool strict);

	protected OperandParser(string name, bool inherited, EvalResult defaultValue)
		: base(name, inherited)
	{
		this.defaultValue = defaultValue;
	}

	internal PropertyItem2 CreateDefaultProperty(bool isImportant)
	{
		if (defaultValue == null)
		{
			return null;
		}
		return new NamedAttribute(GetName(), defaultValue, isImportant);
	}

	internal virtual PropertyItem2 CreateInheritedProperty(bool isImportant)
	{
		return new NamedAttribute(GetName(), new EvalResult(ValueKind3.Inherit), isImportant);
	}

	internal override PropertyBag5 ProcessNodes(ArgumentList3 arguments, bool isImportant, bool strict)
	{
		PropertyItem2 property = CreateProperty(arguments, isImportant, strict);
		if (property == null)
		{
			return null;
		}
		return new PropertyBag5(property);
	}

	internal override EvalResult ApplyContext(EvalResult value, RenderContext context)
	{
		// Only a non-empty value flagged as default is replaced; an empty value goes to Evaluate
		// as it is.
		if (value.GetCount() > 0 && value.IsDefault() && defaultValue != null)
		{
			value = defaultValue;
		}
		return Evaluate(value, context);
	}

	protected virtual EvalResult Evaluate(EvalResult value, RenderContext context)
	{
		return ResolveRelativeSize(value, context);
	}

	protected static EvalResult ResolveRelativeSize(EvalResult value, RenderContext context)
	{
		if (value.GetCount() == 1 && value.GetFirst().GetKind() == ElementKind.Number)
		{
			CssNumber number = (CssNumber)value.GetFirst();
			if (number.IsRelative())
			{
				double size = FontSizeCalculator.ToPoints(number, context.GetFontSize(), context.GetRootFontSize());
				// When ToPoints returns double.MinValue, the original value is kept unconverted.
				if (!MathUtil.AreEqual(size, double.MinValue))
				{
					return new EvalResult(new CssNumber(size, LengthUnit.Point));
				}
			}
		}
		return value;
	}

	protected PropertyItem2 CreateProperty(ArgumentList3 arguments, bool isImportant, bool strict)
	{
		EvalResult result;
		// A keyword only counts when it is the sole argument; inherit mixed with other values goes
		// to the subclass.
		if (arguments.GetCount() == 1 && arguments[0].IsSame(ValueKind3.Inherit))
		{
			result = new EvalResult(ValueKind3.Inherit);
		}
		else if (arguments.GetCount() == 1 && arguments[0].IsSame(ValueKind3.Initial))
		{
			result = new EvalResult(ValueKind3.Initial);
		}
		else
		{
			result = Evaluate(arguments, strict);
			if (result == null)
			{
				return null;
			}
		}
		return new NamedAttribute(GetName(), result, isImportant);
	}

	internal string GetPropertyName()
	{
		return GetName();
	}

	internal override EvalResult GetResultNode()
	{
		return defaultValue;
	}
}
