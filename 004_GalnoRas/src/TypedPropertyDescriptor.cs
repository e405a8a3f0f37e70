/*
 * Widens the base type check: a string-array value also fits a String property, and an
 * integer-array value fits an Integer property.
 */
using GalnoRas.Metadata.Common;

internal sealed class TypedPropertyDescriptor
	: PropertyDescriptor
{
	internal override bool IsCompatibleValueType(PropertyValue value)
	{
		if (base.IsCompatibleValueType(value))
		{
			return true;
		}

		if (value.Type == MetadataPropertyType.StringArray && Type == MetadataPropertyType.String)
		{
			return true;
		}

		if (value.Type == MetadataPropertyType.IntegerArray)
		{
			return Type == MetadataPropertyType.Integer;
		}

		return false;
	}
}
