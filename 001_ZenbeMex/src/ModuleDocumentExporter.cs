/// <summary>
/// Writes one XML part per item list: first the model's root items under an empty path, then each
/// existing part that has items, under that part's name. Every written part is appended to the
/// model's parts. FormatPath builds each new part's name by splitting the path at its last slash.
/// </summary>
internal static class ModuleDocumentExporter
{
    public static void Export(AssemblyModel model, bool indent)
    {
        WriteItemList(model, model.GetRootItems(), string.Empty, indent);
        // The parts are picked before any are written, because WriteItemList adds to GetParts().
        // That way the loop never walks the collection it grows, and the newly added parts are not
        // exported again.
        System.Collections.Generic.List<DocumentSource3> partsWithItems = new System.Collections.Generic.List<DocumentSource3>();
        foreach (DocumentSource3 part in model.GetParts())
        {
            if (part.GetItems().GetCount() > 0)
            {
                partsWithItems.Add(part);
            }
        }
        foreach (DocumentSource3 part in partsWithItems)
        {
            WriteItemList(model, part.GetItems(), part.GetName(), indent);
        }
    }

    public static string FormatPath(string path)
    {
        // With no slash, slash is -1, so folder is empty and fileName is the whole path. For
        // "a/b", folder is "a/" and fileName is "b".
        int slash = path.LastIndexOf('/');
        string folder = path.Substring(0, slash + 1);
        string fileName = path.Substring(slash + 1);
        return string.Format(StringTable.GetString(1247108499), folder.StartsWith(StringTable.GetString(1247108831), System.StringComparison.Ordinal) ? string.Empty : StringTable.GetString(1247108831), folder, fileName);
    }

    private static void WriteItemList(AssemblyModel model, ResourceTable items, string path, bool indent)
    {
        DocumentSource3 part = new DocumentSource3(FormatPath(path), StringTable.GetString(1247110303));
        XmlDocumentWriter writer = new XmlDocumentWriter(part.GetStream(), indent);
        writer.WriteRootStart(StringTable.GetString(1247108709));
        writer.WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247108472));
        foreach (CustomXmlPartRef item in items)
        {
            writer.WriteStartElement(StringTable.GetString(1247108776));
            writer.WriteAttribute(StringTable.GetString(1247030359), item.GetId());
            writer.WriteAttribute(StringTable.GetString(1247108765), item.GetPath());
            writer.WriteAttribute(StringTable.GetString(1247108746), item.GetContentType());
            if (item.IsExternal())
            {
                writer.WriteAttribute(StringTable.GetString(1247108741), StringTable.GetString(1247108724));
            }
            writer.EndElement();
        }
        writer.FinishDocument();
        // The part is added only after FinishDocument, once its stream holds the complete
        // document.
        model.GetParts().AddPart(part);
    }
}
