/// <summary>
/// Writes a document's latent style table as two nested groups through the emitter. The outer group
/// carries the collection defaults: maximum style count, locked, semi-hidden, unhide-when-used,
/// quick-format and priority. The inner group lists the styles. Each style whose identifier formats
/// to a valid name emits only the properties that differ from those defaults, then its name and a
/// terminator. Locked comes last here, unlike its place among the defaults. A style matching every
/// default writes just its name; one with an invalid name is skipped entirely. The two closing
/// EndGroup calls end the inner group and then the outer one.
/// </summary>
internal static class StyleTableWriter
{
	internal static void WriteStyleTable(RtfDocumentWriter4 documentWriter)
	{
		Emitter writer = documentWriter.GetRtfWriter();
		LatentStyleCollection latentStyles = documentWriter.GetDocument().Styles.GetLatentStyles();
		writer.BeginGroup(StringTable2.Lookup(-2076640635));
		writer.WriteIntControl(StringTable2.Lookup(-2076613674), latentStyles.GetMaxStyles());
		writer.WriteBoolControl(StringTable2.Lookup(-2076613644), latentStyles.GetDefaultLocked());
		writer.WriteBoolControl(StringTable2.Lookup(-2076614120), latentStyles.GetDefaultSemiHidden());
		writer.WriteBoolControl(StringTable2.Lookup(-2076614144), latentStyles.GetDefaultUnhideWhenUsed());
		writer.WriteBoolControl(StringTable2.Lookup(-2076614104), latentStyles.GetDefaultQuickFormat());
		writer.WriteIntControl(StringTable2.Lookup(-2076614039), latentStyles.GetDefaultPriority());
		writer.BeginGroup(StringTable2.Lookup(-2076607992));
		for (int index = 0; index < latentStyles.GetCount(); index++)
		{
			LatentStyleInfo style = latentStyles.GetItem(index);
			string name = WordEnumMappings.FormatStyleIdentifier(style.GetStyleIdentifier(), string.Empty);
			if (StringHelper.IsValid(name))
			{
				if (style.GetSemiHidden() != latentStyles.GetDefaultSemiHidden())
				{
					writer.WriteBoolControl(StringTable2.Lookup(-2076614061), style.GetSemiHidden());
				}
				if (style.GetUnhideWhenUsed() != latentStyles.GetDefaultUnhideWhenUsed())
				{
					writer.WriteBoolControl(StringTable2.Lookup(-2076614074), style.GetUnhideWhenUsed());
				}
				if (style.GetQuickFormat() != latentStyles.GetDefaultQuickFormat())
				{
					writer.WriteBoolControl(StringTable2.Lookup(-2076613997), style.GetQuickFormat());
				}
				if (style.GetPriority() != latentStyles.GetDefaultPriority())
				{
					writer.WriteIntControl(StringTable2.Lookup(-2076614015), style.GetPriority());
				}
				if (style.GetLocked() != latentStyles.GetDefaultLocked())
				{
					writer.WriteBoolControl(StringTable2.Lookup(-2076613691), style.GetLocked());
				}
				writer.WriteText(name);
				writer.WriteTerminator();
			}
		}
		writer.EndGroup();
		writer.EndGroup();
	}
}
