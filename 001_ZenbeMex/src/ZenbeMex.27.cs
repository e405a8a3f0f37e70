/*
 * Copies each custom XML part into its own numbered package part with a linked properties part,
 * and fills up to three tables from a binary reader when the header flag b is set.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex.Markup;

internal static class CustomXmlPartsWriter
{
	internal static void Write(nUR writer)
	{
		// Both counters start at 1 and step once per item, so the first item yields names
		// formatted with 1, then 2.
		int itemIndex = 1;
		int propertiesIndex = 1;
		foreach (CustomXmlPart item in writer.d.CustomXmlParts)
		{
			ii itemPart = writer.l3().M(writer.H(), string.Format(YFP.O(-746452600), itemIndex++), YFP.O(-745849283), writer.k3().L());
			itemPart.T(new MemoryStream(item.Data));
			string relationshipId;
			VCk propertiesPart = writer.y3(itemPart, string.Format(YFP.O(-746452627), propertiesIndex++), YFP.O(-746452657), writer.k3().J(), out relationshipId);
			// The last argument is true only when the properties part reports Strict.
			ICk.d(item, propertiesPart, propertiesPart.Q() == cCb.Strict);
		}
	}
}
internal sealed class FixedNameEntry : JUP
{
	[SpecialName]
	internal override string JUPiFg()
	{
		return YFP.O(-745852895);
	}
}
internal sealed class BinaryTables
{
	internal AUV firstTable = new AUV(0);

	internal mUP secondTable = new mUP();

	internal OUP thirdTable = new OUP();

	internal BinaryTables(JUU header, BinaryReader reader)
	{
		// Each table is read only when its v value is above zero; otherwise it stays freshly
		// constructed.
		if (header.b)
		{
			if (header.O3.g.v > 0)
			{
				firstTable.B(reader, header.O3.g);
			}
			if (header.O3.u.v > 0)
			{
				secondTable.v(reader, header.O3.u.d, header.O3.u.v);
			}
			if (header.O3.Q3.v > 0)
			{
				thirdTable.v(reader, header.O3.Q3.d, header.O3.Q3.v);
			}
		}
	}
}
