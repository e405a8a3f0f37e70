/// <summary>
/// Writes the collection returned by GetWorksheets().bcya() through a MarkupWriter. WriteTo emits
/// the optional nvf and nvd values, then each string in nvc, then one block per ContentRun.
/// WriteRun writes a run's fields and, when the run has a definition, an inner block whose content
/// depends on writeDefinitionText.
/// </summary>
internal sealed class ContentTypesWriter : WriterBase3
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private Workbook workbook;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool writeDefinitionText;
    internal ContentTypesWriter(BuildContext a, bool b) { workbook = a.bbar; writeDefinitionText = b; }
    internal ContentTypesWriter(Workbook a, bool b)
    {
        workbook = a;
        writeDefinitionText = b;
    }
    internal override void WriteTo(MarkupWriter a)
    {
        a.thj(true);
        a.thj(StringPool.Lookup(-187984527));
        SeriesCollection4 b = workbook.GetWorksheets().bcya();
        if (b.nvf() != null)
        {
            // nvf is written only when it is non-null and non-empty, whereas nvd is written
            // whenever it is non-null, even if empty.
            if (b.nvf().Length > 0)
            {
                a.thg(StringPool.Lookup(-187696177), null, b.nvf());
            }
        }
        if (b.nvd() != null)
        {
            a.thg(StringPool.Lookup(-187984569), null, b.nvd());
        }
        int e = 0;
        while (e < b.nvc().Count)
        {
            string g = (string)b.nvc()[e];
            a.thl(g);
            e++;
        }
        // Runs are written in collection order.
        for (int r = 0; r < b.Count; r++)
        {
            ContentRun t = b[r];
            WriteRun(a, t);
        }
        a.thh();
        a.thj();
        a.thk();
    }
    [ToggleAttribute(true)]
    private void WriteRun(MarkupWriter a, ContentRun b)
    {
        NestedContent e = b.GetDefinition();
        a.thj(StringPool.Lookup(-187984551));
        a.thh(StringPool.Lookup(-187811387), ColorCodec.agrl(b.GetDepth()));
        a.thh(StringPool.Lookup(-187811574), b.GetArgumentName());
        a.thh(StringPool.Lookup(-187984605), b.GetDisplayNameRaw());
        a.thh(StringPool.Lookup(-187984579), b.GetKey());
        // Each boolean is written as one of two pooled strings, the first one meaning true.
        a.thh(StringPool.Lookup(-187984638), (b.GetIsOptional() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
        a.thh(StringPool.Lookup(-187984405), (b.GetIsGeneric() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
        a.thh(StringPool.Lookup(-187984391), (b.GetIsPublic() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
        a.thh(StringPool.Lookup(-187984436), (b.GetIsDeprecated() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
        a.thh(StringPool.Lookup(-187984479), (b.GetIsHidden() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
        if (e != null)
        {
            a.thj(StringPool.Lookup(-187984452));
            // With writeDefinitionText set, ayha() is written under the name that otherwise
            // carries the aygx() flag, and aygv() is omitted.
            if (writeDefinitionText)
            {
                a.thh(StringPool.Lookup(-187984498), e.ayha());
            }
            else
            {
                a.thh(StringPool.Lookup(-187984498), (e.aygx() ? StringPool.Lookup(-187809282) : StringPool.Lookup(-187809341)));
                a.thh(StringPool.Lookup(-187984488), ColorCodec.agrl(e.aygv()));
            }
            a.thh(StringPool.Lookup(-187984779), ColorCodec.agrk(e.aygz()));
            // Each of these optional values is written only when it is non-null and non-empty.
            if (e.aygy() != null && e.aygy().Length > 0)
            {
                a.thh(StringPool.Lookup(-187984817), e.aygy());
            }
            if (e.aygw() != null && e.aygw().Length > 0)
            {
                a.thh(StringPool.Lookup(-187984859), e.aygw());
            }
            // Each parameterless thh() pairs with one thj(name) call above, inner block first.
            a.thh();
        }
        a.thh();
    }
}
