/*
 * Defines the border image width style property, whose default is a one-item list and whose parsed
 * value is a list with one entry per linked value.
 */
using System.Runtime.CompilerServices;

internal sealed class BorderImageWidthStyle : SymbolReferenceReader
{
	/// <summary>
	/// Built once in the static constructor with one keyword mapped to Auto, and the same instance
	/// is returned to every caller.
	/// </summary>
	private static Registry2<CodedValue> lookup;

	static BorderImageWidthStyle()
	{
		lookup = new Registry2<CodedValue>();
		lookup.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto);
	}

	[SpecialName]
	public override string Keyword()
	{
		return ResourceStrings2.GetString(-923512661);
	}

	[SpecialName]
	public override CssProperty GetValueType()
	{
		return CssProperty.BorderImageWidth;
	}

	[SpecialName]
	public override bool IsConstant()
	{
		return false;
	}

	public override CodedValue CreateDefault()
	{
		return new NodeList(new CodedValue[] { StyleCatalog.Primitives2.One });
	}

	public override Registry2<CodedValue> CreateLookup()
	{
		return lookup;
	}

	/// <summary>
	/// Walks the chain through GetNext until null, resolving each node with the base class; a null
	/// start gives an empty list.
	/// </summary>
	public override CodedValue CreateExpression(IValueAccessor boundaries, StyleResolver parent)
	{
		NodeList obj = new NodeList();
		while (boundaries != null)
		{
			obj.Add(base.CreateExpression(boundaries, parent));
			boundaries = boundaries.GetNext();
		}
		return obj;
	}
}
