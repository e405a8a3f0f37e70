/*
 * Reads a run of child elements. For each matching element it converts two values with Nua.j and
 * passes them to context.u; it skips all other elements.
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
internal static class PairListReader
{
internal static void Read(DEa context)
{
	Mua reader = context.DEa1RIS(context.y().x());
	if (reader == null)
	{
		// With no reader, it returns before context.kb().l and DEa1RIU run.
		return;
	}
	context.kb().l((gva)16);
	while (reader.d(iEb.i(-613376477)))
	{
		string elementName = reader.z();
		if (elementName == iEb.i(-613376461))
		{
			int first = Nua.j(reader.i(iEb.i(-613376150), iEb.i(-612976464)));
			int second = Nua.j(reader.i(iEb.i(-613376266), iEb.i(-612976464)));
			context.u(first, second);
		}
		else
		{
			// Skips the unrecognized element so the loop can move on.
			reader.Lua1RIg();
		}
	}
	context.DEa1RIU();
}
}
