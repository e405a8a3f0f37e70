/// <summary>
/// Writes the first section's page properties into the export as named integer settings, if the
/// save options allow it. WriteSettings gets a PageSetup2 that GetDefaultProperties builds only
/// once. That object holds only the keys EnumNameMaps recognises, and each key's name and value go
/// to the context's formatter.
/// </summary>
internal sealed class SectionWriter3
{
    private readonly ExportContext context;
    internal static bool defaultWriteFlag;
    private PageSetup2 defaultProperties;

    internal SectionWriter3(ExportContext d)
    {
        this.context = d;
    }
    internal void WriteSettings()
    {
        // When fijm reports false, nothing is written and no properties are collected.
        if (!this.context.GetSaveOptions().fijm())
            return;
        PageSetup2 b = this.GetDefaultProperties();

        for (int index = 0; index < b.bedi(); ++index)
        {
            string str = EnumNameMaps.FormatFieldCode(b.bedq(index));
            this.context.GetFormatter().bjza(str, System.Convert.ToInt32(b.bedp(index)));
        }
    }

    private void CollectDefaultProperties()
    {
        this.defaultProperties = new PageSetup2();
        PageSetup2 ch = this.context.GetDocument().FirstSection.fimt();

        for (int i = 0; i < ch.bedi(); ++i)
        {
            int key = ch.bedq(i);
            // Keys that EnumNameMaps does not define are dropped, so they are never written.
            if (EnumNameMaps.IsFieldCodeDefined(key))
            {
                this.defaultProperties.eekw(key, ch[key]);
            }
        }

    }

    private PageSetup2 GetDefaultProperties()
    {
        // The properties are collected on first use only, so later changes to the first section do
        // not reach this writer.
        if (this.defaultProperties == null)
        {
            this.CollectDefaultProperties();
        }

        return this.defaultProperties;
    }

}
