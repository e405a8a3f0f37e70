/// <summary>
/// Writes a document's built-in and custom properties to an RTF emitter. Write fetches the emitter
/// and the document from the writer, then emits the info group before the custom-properties group.
/// Each one-argument cbsl call in this class is closed by a matching cbss before its method
/// returns, so groups stay balanced even when optional parts are skipped.
/// </summary>
internal static class DocumentPropertiesWriter3
{
    internal static void Write(RtfDocumentWriter4 d)
    {
        Emitter emitter = d.GetRtfWriter();
        WriteInfo(emitter, d.GetDocumentContext().dgjf);
        WriteCustomProperties(emitter, d.GetDocumentContext().dgjf);
    }

    private static void WriteInfo(Emitter d, ZenbeMex.Document e)
    {
        // The bare cbsl calls at the start and end bracket the group. Inside it, text properties
        // go through cbsm or cbsl, and counts go through cbsk.
        d.cbsl();
        d.cbsl(StringTable2.Lookup(-2076621384));
        d.cbsm(StringTable2.Lookup(-2076621388), e.BuiltInDocumentProperties.Title);
        d.cbsm(StringTable2.Lookup(-2076621401), e.BuiltInDocumentProperties.Subject);
        d.cbsm(StringTable2.Lookup(-2076621360), e.BuiltInDocumentProperties.Author);
        d.cbsm(StringTable2.Lookup(-2076621374), e.BuiltInDocumentProperties.Manager);
        d.cbsm(StringTable2.Lookup(-2076621325), e.BuiltInDocumentProperties.Company);
        d.cbsl(StringTable2.Lookup(-2076621332), e.BuiltInDocumentProperties.HyperlinkBase);
        d.cbsm(StringTable2.Lookup(-2076621805), e.BuiltInDocumentProperties.LastSavedBy);
        d.cbsl(StringTable2.Lookup(-2076621821), e.BuiltInDocumentProperties.Category);
        d.cbsl(StringTable2.Lookup(-2076621773), e.BuiltInDocumentProperties.Keywords);
        d.cbsl(StringTable2.Lookup(-2076621789), e.BuiltInDocumentProperties.Comments);
        d.cbsk(StringTable2.Lookup(-2076613845), e.BuiltInDocumentProperties.RevisionNumber);
        d.cbsk(StringTable2.Lookup(-2076613852), e.BuiltInDocumentProperties.TotalEditingTime);
        d.cbsk(StringTable2.Lookup(-2076613802), e.BuiltInDocumentProperties.Pages);
        d.cbsk(StringTable2.Lookup(-2076613818), e.BuiltInDocumentProperties.Words);
        d.cbsk(StringTable2.Lookup(-2076613770), e.BuiltInDocumentProperties.Characters);
        d.cbsk(StringTable2.Lookup(-2076613786), e.BuiltInDocumentProperties.CharactersWithSpaces);
        // WriteDate skips dates that were never set, so for example a missing print time produces
        // no entry.
        WriteDate(d, StringTable2.Lookup(-2076621732), e.BuiltInDocumentProperties.CreatedTime);
        WriteDate(d, StringTable2.Lookup(-2076621697), e.BuiltInDocumentProperties.LastPrinted);
        WriteDate(d, StringTable2.Lookup(-2076621747), e.BuiltInDocumentProperties.LastSavedTime);
        WriteProtectionFlags(d, e);
        // csfl runs on the same protection settings object before its csfu result is written as
        // one record through RecordWriter4.
        ProtectionSettings protection = e.fcyf().bybq;
        protection.csfl();
        RecordWriter4.WriteRecord(d, StringTable2.Lookup(-2076640648), protection.csfu());
        d.cbss();
        d.cbsl();
    }

    private static void WriteProtectionFlags(Emitter d, ZenbeMex.Document e)
    {
        // A zero csft value writes nothing; any other value is written as a single number in its
        // own group.
        int value = e.fcyf().bybq.csft();
        if (value != 0)
        {
            d.cbsl(StringTable2.Lookup(-2076640670));
            d.cbsn(value);
            d.cbss();
        }
    }

    private static void WriteCustomProperties(Emitter d, ZenbeMex.Document e)
    {
        // The early return avoids opening a group that would stay empty. Properties that fail
        // IsExportable are still filtered one by one in the loop below.
        if (!DocumentPropertiesExporter.HasExportableProperties(e.CustomDocumentProperties))
        {
            return;
        }
        d.cbsl(StringTable2.Lookup(-2076640624));
        foreach (ZenbeMex.Properties.DocumentProperty customDocumentProperty in e.CustomDocumentProperties)
        {
            if (DocumentPropertiesExporter.IsExportable(customDocumentProperty))
            {
                d.cbsl(StringTable2.Lookup(-2076621665), customDocumentProperty.Name);
                d.cbsk(StringTable2.Lookup(-2076647484), StyleNameTables.FormatPropertyType(customDocumentProperty.Type));
                // The fhij string is optional and is written only when StringHelper.IsValid
                // accepts it. Name, type and value are written for each exportable property.
                if (StringHelper.IsValid(customDocumentProperty.fhij()))
                {
                    d.cbsl(StringTable2.Lookup(-2076621634), customDocumentProperty.fhij());
                }
                d.cbsl(StringTable2.Lookup(-2076621681), FormatValue(customDocumentProperty));
            }
        }
        d.cbss();
    }

    private static void WriteDate(Emitter d, string e, System.DateTime x)
    {
        // DateTime.MinValue marks an unset date and produces no output. Other times are split into
        // six integer fields, from year down to second, so milliseconds are dropped.
        if (!(x == System.DateTime.MinValue))
        {
            d.cbsl(e);
            d.cbsk(StringTable2.Lookup(-2076613740), x.Year);
            d.cbsk(StringTable2.Lookup(-2076613758), x.Month);
            d.cbsk(StringTable2.Lookup(-2076613704), x.Day);
            d.cbsk(StringTable2.Lookup(-2076613706), x.Hour);
            d.cbsk(StringTable2.Lookup(-2076613716), x.Minute);
            d.cbsk(StringTable2.Lookup(-2076613671), x.Second);
            d.cbss();
        }
    }

    private static string FormatValue(ZenbeMex.Properties.DocumentProperty d)
    {
        // A Boolean is written as one of two fixed strings chosen by ToBool; every other type uses
        // the property's ToString.
        if (d.Type == ZenbeMex.Properties.PropertyType.Boolean)
        {
            if (!d.ToBool())
            {
                return StringTable2.Lookup(-2076847721);
            }
            return StringTable2.Lookup(-2076898735);
        }
        return d.ToString();
    }
}
