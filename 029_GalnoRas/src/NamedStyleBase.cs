/*
 * Base for layout nodes that carry a property name, which the constructor validates before storing
 * it.
 */
using System;

internal abstract class NamedStyleBase : LayoutNode2
{
	private readonly string _propertyName;

	protected NamedStyleBase(StringSlice source, LayoutNode2 parent, string name)
		: base(source, parent)
	{
		// A failed check throws ArgumentException with the validator's text appended to the
		// message, so the name is stored only after it passes.
		OptionalText2 validation = IdentifierValidator.ValidateIdentifier(name);
		if (!(bool)validation)
		{
			throw new ArgumentException(StringTable.Lookup(678621689) + validation.GetText(), StringTable.Lookup(678621637));
		}
		_propertyName = name;
	}

	internal string GetPropertyName()
	{
		return _propertyName;
	}
}
