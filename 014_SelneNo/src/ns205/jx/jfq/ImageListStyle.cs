/*
 * Describes the list-style-image property: its name and kind, that an empty value is allowed, and
 * its root value ValueCatalog.StandardProperties.bvjh.
 */
using System.Runtime.CompilerServices;
using ns138.jx;
using ns16.jx;
using ns40.jx;
using ns8.jx;

namespace ns205.jx.jfq;

internal sealed class ImageListStyle : GradientAngleParser
{
	private static Registry<ValueBase> lookup;

	[SpecialName]
	public override string GetName()
	{
		return "list-style-image";
	}

	[SpecialName]
	public override CssProperty GetKind()
	{
		return CssProperty.ListStyleImage;
	}

	[SpecialName]
	public override bool IsEmptyAllowed()
	{
		return true;
	}

	public override ValueBase CreateRoot()
	{
		return ValueCatalog.StandardProperties.bvjh;
	}

	public override Registry<ValueBase> GetLookup()
	{
		return lookup;
	}

	/// <summary>
	/// Runs once for the type, so every instance shares one registry that maps none to the root
	/// value.
	/// </summary>
	static ImageListStyle()
	{
		lookup = new Registry<ValueBase>();
		lookup.ceqf("none", ValueCatalog.StandardProperties.bvjh);
	}
}
