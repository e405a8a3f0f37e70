/// <summary>
/// Describes the inheritable border-spacing CSS property, whose name comes from a decoded string
/// and whose initial value is a one-entry OptionList. ResolveKind walks a linked chain of input
/// values and resolves each one through the base resolver. A unit or length value below zero throws
/// a type error. A single value is duplicated, a third value throws, and so the result always holds
/// exactly two entries.
/// </summary>
internal sealed class BorderSpacingHandler : NullAwareKindResolver
{
	public override string GetPropertyName()
	{
		return StringDecoder.DecodeString(312700961);
	}

	public override CssProperty GetPropertyId()
	{
		return CssProperty.BorderSpacing;
	}

	public override bool IsInheritable()
	{
		return true;
	}

	public override ValueBase CreateInitialValue()
	{
		OptionList property = new OptionList();
		property.Add(ValueCatalog.StandardProperties.bvif);
		return property;
	}

	public override ValueBase ResolveKind(Context2 a, ParseContext b)
	{
		UnsupportedDataReader valIter = null;

		System.Collections.Generic.List<ValueBase> properties = new System.Collections.Generic.List<ValueBase>();
		do
		{
			ValueBase val = base.ResolveKind(a, b);

			UnsupportedDataReader val2 = val as UnsupportedDataReader;

			valIter = val2;

			if (valIter != null)
			{
				if (valIter is UnitValue || valIter is LengthValue)
				{
					if (valIter.GetFloatValue(valIter.GetCode2()) < 0f)
					{
						throw ErrorFactory.CreateTypeError(valIter.ToDisplayString());
					}
				}
			}

			properties.Add(val);
			a = a.__n3e50055970a61cd72dff2346();
		}
		while (a != null);

		if (properties.Count == 1)
		{
			properties.Add(properties[0]);
		}

		if (properties.Count > 2)
		{
			throw CreateFontFromString(properties[2].ToString());
		}

		return new OptionList(properties);
	}
}
