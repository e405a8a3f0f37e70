/*
 * Passes the base class a list of the non-null items among the three, in argument order.
 */
using System.Security;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
using ZenbeMex.Bibliography;
using ZenbeMex.GlossaryDocument;
using ZenbeMex.Math;
using ZenbeMex.Properties;
using ZenbeMex.Replacing;
using ZenbeMex.Rendering;
using ZenbeMex.Reporting;
using ZenbeMex.Saving;
using ZenbeMex.Themes;
internal sealed class ThreeItemGroup : RGa
{
internal ThreeItemGroup(MIa first, MIa second, MIa third) : base(ThreeItemGroup.BuildList(first, second, third))
{
}


private static nMa BuildList(MIa first, MIa second, MIa third)
{
	// For (a, null, c) the list holds a then c, so positions shift; three nulls give an empty
	// list.
	nMa list = new nMa();
	if (first != null)
	{
		list.j(first);
	}
	if (second != null)
	{
		list.j(second);
	}
	if (third != null)
	{
		list.j(third);
	}
	return list;
}
}
