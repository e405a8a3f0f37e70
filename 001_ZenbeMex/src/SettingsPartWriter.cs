/// <summary>
/// Writes a settings part into an entry opened on the OdtWriter: a root element holding a view
/// settings set and a configuration settings set. Each set is made of config items with a name
/// attribute, a type attribute and a text value. Many values are fixed table strings. The others
/// come from the document's view options, settings flag, compatibility options and import source,
/// and from the writer's list-item state.
/// </summary>
internal sealed class SettingsPartWriter
{
    private readonly MarkupWriter writer;
    private readonly OdtWriter odtWriter;

    internal SettingsPartWriter(OdtWriter odtWriter)
    {
        this.odtWriter = odtWriter;
        // The content entry is opened at construction, before WriteSettings writes anything into
        // it.
        writer = odtWriter.BeginContentEntry(StringTable.GetString(1247755695));
    }

    internal void WriteSettings()
    {
        // Order matters: document start, root element, view set, configuration set, then the root
        // closed under the name it was opened with.
        writer.WriteDocumentStart(odtWriter);
        writer.WriteStartElement(StringTable.GetString(1247325556));
        WriteViewSettings();
        WriteConfigurationSettings();
        writer.WriteEndElement(StringTable.GetString(1247325556));
        writer.WriteDocumentEnd();
    }

    private void WriteViewSettings()
    {
        ZenbeMex.Document document = odtWriter.GetDocument();
        writer.WriteStartElement(StringTable.GetString(1247338668));
        writer.WriteAttribute(StringTable.GetString(1247325534), StringTable.GetString(1247325516));
        // Boolean item taken from the document settings' view flag and formatted by FormatBool.
        WriteConfigItem(StringTable.GetString(1247340249), StringTable.GetString(1247136127),
            FormatHelper.FormatBool(document.GetDocumentSettings().GetViewSettingFlag()));
        writer.WriteStartElement(StringTable.GetString(1247325492));
        writer.WriteAttribute(StringTable.GetString(1247325534), StringTable.GetString(1247338500));
        // The four items below share one type and one value and differ only by name.
        writer.WriteStartElement(StringTable.GetString(1247338555));
        WriteConfigItem(StringTable.GetString(1247325455), StringTable.GetString(1247194433), StringTable.GetString(1247081335));
        WriteConfigItem(StringTable.GetString(1247325437), StringTable.GetString(1247194433), StringTable.GetString(1247081335));
        WriteConfigItem(StringTable.GetString(1247325410), StringTable.GetString(1247194433), StringTable.GetString(1247081335));
        WriteConfigItem(StringTable.GetString(1247325393), StringTable.GetString(1247194433), StringTable.GetString(1247081335));
        // The zoom type enum is written as its integer value; the zoom percent uses its own
        // ToString.
        WriteConfigItem(StringTable.GetString(1247340181), StringTable.GetString(1247194397),
            FormatHelper.FormatIntCurrent((int)document.ViewOptions.ZoomType));
        WriteConfigItem(StringTable.GetString(1247088148), StringTable.GetString(1247194397),
            document.ViewOptions.ZoomPercent.ToString());
        writer.WriteEndElement(StringTable.GetString(1247338555));
        writer.WriteEndElement(StringTable.GetString(1247325492));
        writer.WriteEndElement(StringTable.GetString(1247338668));
    }

    private void WriteConfigurationSettings()
    {
        ZenbeMex.Document document = odtWriter.GetDocument();
        ZenbeMex.Settings.CompatibilityOptions compatibility = odtWriter.GetDocument().GetDocumentSettings().CompatibilityOptions;
        writer.WriteStartElement(StringTable.GetString(1247338668));
        writer.WriteAttribute(StringTable.GetString(1247325534), StringTable.GetString(1247325381));
        WriteConfigItem(StringTable.GetString(1247325348), StringTable.GetString(1247136127), StringTable.GetString(1247031870));
        // Omitted only when an import source exists and is available and a named compatibility
        // extra option has one particular value; that option is looked up only after both import
        // checks pass.
        if (!(document.GetImportSource() != null && document.GetImportSource().IsAvailable()
              && compatibility.GetExtraOptions().GetItem(StringTable.GetString(1247273274)).GetValue() == StringTable.GetString(1246925927)))
        {
            WriteConfigItem(StringTable.GetString(1247340318), StringTable.GetString(1247136127), StringTable.GetString(1247031870));
        }

        WriteConfigItem(StringTable.GetString(1247325307), StringTable.GetString(1247194372), StringTable.GetString(1247325284));
        WriteConfigItem(StringTable.GetString(1247325262), StringTable.GetString(1247136127), StringTable.GetString(1247031870));
        WriteConfigItem(StringTable.GetString(1247325223), StringTable.GetString(1247136127), StringTable.GetString(1247031850));
        // The value inverts NoLeading, so NoLeading true gives FormatBool(false).
        WriteConfigItem(StringTable.GetString(1247340224), StringTable.GetString(1247136127),
            FormatHelper.FormatBool(!compatibility.NoLeading));
        WriteConfigItem(StringTable.GetString(1247325307), StringTable.GetString(1247194372), StringTable.GetString(1247325284));
        WriteConfigItem(StringTable.GetString(1247323123), StringTable.GetString(1247136127), StringTable.GetString(1247031870));
        // Added only while the writer reports being inside a list item.
        if (odtWriter.GetIsInListItem())
        {
            WriteConfigItem(StringTable.GetString(1247340282), StringTable.GetString(1247136127), StringTable.GetString(1247031850));
        }

        // ApplyBreakingRules chooses between the same two values the fixed boolean items use.
        WriteConfigItem(StringTable.GetString(1247340166), StringTable.GetString(1247136127),
            compatibility.ApplyBreakingRules ? StringTable.GetString(1247031850) : StringTable.GetString(1247031870));
        // Written only when DoNotUseHTMLParagraphAutoSpacing is false.
        if (!compatibility.DoNotUseHTMLParagraphAutoSpacing)
        {
            WriteConfigItem(StringTable.GetString(1247340207), StringTable.GetString(1247136127), StringTable.GetString(1247031870));
        }

        writer.WriteEndElement(StringTable.GetString(1247338668));
    }

    /// <summary>
    /// Each item is one element: name attribute, type attribute, then the value as text, closed by
    /// its own name.
    /// </summary>
    private void WriteConfigItem(string name, string type, string value)
    {
        writer.WriteStartElement(StringTable.GetString(1247323092));
        writer.WriteAttribute(StringTable.GetString(1247325534), name);
        writer.WriteAttribute(StringTable.GetString(1247323059), type);
        writer.WriteString(value);
        writer.WriteEndElement(StringTable.GetString(1247323092));
    }
}
