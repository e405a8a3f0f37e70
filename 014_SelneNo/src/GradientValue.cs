/*
 * Wraps a style value either as a raw auto/stretch keyword or, for one named function, as a
 * direction gradient built from its arguments; any other value leaves both unset, which IsEmpty
 * reports.
 */
using System.Collections.Generic;
using Aspose.Css.Model.Type;

internal sealed class GradientValue : StyleValueBase
{
	private readonly string rawValue;

	private OwnedElementBase gradient;

	private GradientValue(ValueCodeBase value)
		: base(value)
	{
		if (IsAutoOrStretchValue())
		{
			rawValue = GetStringValue();
			return;
		}
		if (GetValue() is FunctionExpression)
		{
			FunctionExpression function = value as FunctionExpression;
			if (function.GetName().ToLowerInvariant() == StringTable.GetString(1522944785))
			{
				ValueCodeBase[] arguments = function.GetArguments();
				// The first argument's text must match a GradientDirection member name exactly,
				// since Enum.Parse is case-sensitive here and throws otherwise.
				GradientDirection gradientDirection = (GradientDirection)System.Enum.Parse(typeof(GradientDirection), ((TextValue)arguments[0]).DisplayText());
				TextElement2 startPoint = null;
				if (arguments[1] != null)
				{
					startPoint = TextElement2.Create(arguments[1]);
				}
				List<ColorStyleProxy> list = new List<ColorStyleProxy>();
				// Arguments from index 2 on are color stops; with only two arguments the list
				// stays empty.
				for (int i = 2; i < arguments.Length; i++)
				{
					list.Add(ColorStyleProxy.Create(arguments[i]));
				}
				gradient = new GradientDirectionValue(gradientDirection, startPoint, list);
			}
		}
	}

	internal static GradientValue Create(ValueCodeBase value)
	{
		return new GradientValue(value);
	}

	public string GetRawValue()
	{
		return rawValue;
	}

	public OwnedElementBase GetGradient()
	{
		return gradient;
	}

	public bool IsEmpty()
	{
		if (string.IsNullOrEmpty(rawValue))
		{
			return GetGradient() == null;
		}
		return false;
	}
}
