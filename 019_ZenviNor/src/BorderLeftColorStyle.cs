/*
 * Color style property for the left border, defaulting to the current-color value.
 */
using System.Runtime.CompilerServices;

internal sealed class BorderLeftColorStyle : ColorValueResolver
{
	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923514146);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderLeftColor;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return StyleCatalog.Primitives2.CurrentColor;
	}

	/// <summary>
	/// Null, current-color and initial values all take the parent's computed value of the Color
	/// property at its index; any other value resolves through the base class.
	/// </summary>
	public override CodedValue ResolveExpression(IResourceStore dictionary, StyleResolver parent, string name, ObjectFlagTable nameComparer, CodedValue? result, int index)
	{
		if (result == null || result == StyleCatalog.Primitives2.CurrentColor || result == StyleCatalog.Primitives2.Initial)
		{
			return parent.GetComputedValue(dictionary, name, parent.GetPropertyIndex(CssProperty.Color));
		}
		return base.ResolveExpression(dictionary, parent, name, nameComparer, result, index);
	}
}
