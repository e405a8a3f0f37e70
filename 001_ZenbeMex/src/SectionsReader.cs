/// <summary>
/// Reads section elements from the X0a context: one element kind goes to I0a.a, two others record a
/// MajorFormattingLoss warning, and all others are skipped. After the loop has loaded every
/// section, any section that names a base section gets copies of four header and footer types it
/// lacks.
/// </summary>
internal static class SectionsReader
{
	internal static void Read(X0a context)
	{
		V0a reader = context.nb();
		while (reader.d(iEb.i(-612602355)))
		{
			string elementName = reader.z();
			if (elementName == iEb.i(-612602099))
			{
				I0a.a(context);
			}
			else if (elementName == iEb.i(-612602330) || elementName == iEb.i(-612602147))
			{
				context.la(ZenbeMex.WarningType.MajorFormattingLoss, true, iEb.i(-612602355));
			}
			else
			{
				reader.Lua1RIg();
			}
		}
		// Runs after the loop, so a base section that appears later in the input is already in the
		// collection when it is looked up.
		InheritHeadersFooters(context.rb());
	}

	/// <summary>
	/// Sections are visited in collection order, which matters for chains: if A names B and B names
	/// C, A gets C's headers only when B was processed before A.
	/// </summary>
	private static void InheritHeadersFooters(H0a sections)
	{
		foreach (G0a item in sections)
		{
			if (VO.d(item.e()))
			{
				G0a baseSection = sections[item.e()];
				if (baseSection != null)
				{
					CopyHeaderFooter(item, baseSection, ZenbeMex.HeaderFooterType.HeaderPrimary);
					CopyHeaderFooter(item, baseSection, ZenbeMex.HeaderFooterType.FooterPrimary);
					CopyHeaderFooter(item, baseSection, ZenbeMex.HeaderFooterType.HeaderEven);
					CopyHeaderFooter(item, baseSection, ZenbeMex.HeaderFooterType.FooterEven);
				}
			}
		}
	}

	private static void CopyHeaderFooter(G0a target, G0a source, ZenbeMex.HeaderFooterType type)
	{
		ZenbeMex.HeaderFooter headerFooter = source.h().HeadersFooters[type];
		// Copies only when the source has one and the target lacks it, so a section's own header
		// or footer is never replaced; Clone(true) gives the target its own copy.
		if (headerFooter != null && target.h().HeadersFooters[type] == null)
		{
			target.h().HeadersFooters.Add(headerFooter.Clone(true));
		}
	}
}
