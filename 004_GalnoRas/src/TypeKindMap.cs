/*
 * Maps style types to CssProperty values. The static constructor records thirteen properties in
 * _supportedKinds, and ResolveKind returns one of those same thirteen for each exactly matching
 * Type. Any other type makes it throw NotSupportedException. The set of properties and the chain
 * of type checks have to be kept in step by hand when a property is added.
 */
using System;

internal static class TypeKindMap
{
	private static readonly KeyedItemCollection _supportedKinds;

	static TypeKindMap()
	{
		// Runs once, before the class's first use.
		_supportedKinds = new KeyedItemCollection();
		_supportedKinds.Add(CssProperty.AlignSelf);
		_supportedKinds.Add(CssProperty.AlignSelf2);
		_supportedKinds.Add(CssProperty.FlexDirection);
		_supportedKinds.Add(CssProperty.FlexPosition);
		_supportedKinds.Add(CssProperty.FontSize);
		_supportedKinds.Add(CssProperty.FontStyle);
		_supportedKinds.Add(CssProperty.FontWeight);
		_supportedKinds.Add(CssProperty.TextDecorationLine);
		_supportedKinds.Add(CssProperty.TextDecorationThickness);
		_supportedKinds.Add(CssProperty.EntityKey);
		_supportedKinds.Add(CssProperty.ObjectIdentifier);
		_supportedKinds.Add(CssProperty.AdditionalStyle);
		_supportedKinds.Add(CssProperty.Spacing);
	}

	/// <summary>
	/// Matches with ==, so a subclass of a listed type does not match and falls through to the
	/// exception.
	/// </summary>
	internal static CssProperty ResolveKind(Type type)
	{
		if (type == typeof(AlignSelf))
			return CssProperty.AlignSelf;

		if (type == typeof(AlignSelf2))
			return CssProperty.AlignSelf2;

		if (type == typeof(FlexDirection))
			return CssProperty.FlexDirection;

		if (type == typeof(FlexPosition))
			return CssProperty.FlexPosition;

		// Some types differ in name from their property: FontSize2 maps to FontSize, FontStyle2 to
		// FontStyle, FontWeight3 to FontWeight and ObjectIdentifier2 to ObjectIdentifier.
		if (type == typeof(FontSize2))
			return CssProperty.FontSize;

		if (type == typeof(FontStyle2))
			return CssProperty.FontStyle;

		if (type == typeof(FontWeight3))
			return CssProperty.FontWeight;

		if (type == typeof(TextDecorationLine))
			return CssProperty.TextDecorationLine;

		if (type == typeof(TextDecorationThickness))
			return CssProperty.TextDecorationThickness;

		if (type == typeof(Spacing))
			return CssProperty.Spacing;

		if (type == typeof(EntityKey))
			return CssProperty.EntityKey;

		if (type == typeof(ObjectIdentifier2))
			return CssProperty.ObjectIdentifier;

		if (type == typeof(AdditionalStyle))
			return CssProperty.AdditionalStyle;

		// Only the short type name appears in the message, so typeof(string) gives "Type 'String'
		// currently is not supported".
		throw new NotSupportedException(string.Format("Type '{0}' currently is not supported", type.Name));
	}
}
