/// <summary>
/// Writes an XML listing document: a header element with key and version properties, optional title
/// and author values, then a listingInfoData element holding one nested node per record entry.
/// WriteDocument drives the whole output and sets defaultReference before WriteEntries reads it.
/// Each entry's Index is its nesting depth; nodes stay open so deeper entries nest inside them, and
/// nodeCount numbers them in write order across the document.
/// </summary>
internal sealed class PageIndexWriter : DocumentWriterBase {
    private readonly System.Collections.Generic.IList<RecordEntry> entries;

    private readonly string documentKey;

    private readonly NonAsciiFileRenamer fileRenamer;

    private string defaultReference;

    private int nodeCount;

    internal PageIndexWriter(string path, SaveContext2 context, System.Collections.Generic.IList<RecordEntry> entries, string documentKey, NonAsciiFileRenamer fileRenamer) : base(DocumentWriterBase.GetVersionString(false), path, context) {
        this.entries = entries;
        this.documentKey = documentKey;
        this.fileRenamer = fileRenamer;
    }

    internal void WriteDocument() {
        this.WriteStartDocument();
        this.WriteQualifiedAttribute(StringTable.GetString(1247622303), "http://www.w3.org/TR/REC-html40", "xmlns:w", null);
        WriteStartElement(StringTable.GetString(1247622303));
        WriteAttribute("w:itemID", "{5CC2CFB4-843C-424F-A2B7-2DF7BF3F932B}");
        WriteAttribute("w:uri", "urn:solnozo:words:listing-info:schema");
        WriteAttribute("w:xsdUri", this.GetSchemaUri());
        WriteStartElement(StringTable.GetString(1247148166));
        WriteProperty("k", documentKey);
        WriteProperty("version", StringTable.GetString(1247029289));
        // The exporting application name is written only when the save options ask for it.
        if (GetSaveOptions().ExportGeneratorName) {
            WriteProperty("exportAppName", StringTable.GetString(1247641068));
        }

        WriteProperty("createdWith", StringTable.GetString(1247081335));
        WriteProperty("createdWithVersion", StringTable.GetString(1247081335));
        WriteEndElement();
        string title = DocumentWriterBase.NormalizeTitle(GetDocument().BuiltInDocumentProperties.Title);
        WriteValueElement("title", title);
        WriteValueElement("author", GetDocument().BuiltInDocumentProperties.Author);
        defaultReference = DocumentWriterBase.GetOutputFileName(GetOutputPath(), true);
        WriteStartElement("listingInfoData");
        WriteEntries();
        WriteEndElement();
        WriteEndDocument();
    }

    private void WriteEntries() {
        // level holds the depth of the deepest open node. Example: at level 1, an entry with Index
        // 3 first writes a provider filler node at level 2; a following entry with Index 2 closes
        // the nodes at levels 3 and 2 before writing its own.
        int level = 0;
        string reference;
        foreach (RecordEntry entry in entries) {
            reference = entry.Reference != null ? entry.Reference : defaultReference;
            reference = fileRenamer.Rename(reference);
            int i;
            int j;
            // Entries without a title target just the renamed reference; otherwise reference and
            // title are joined by a colon.
            string target = entry.Title != null ? reference + ":" + entry.Title : reference;
            for (i = level + 1; i < entry.Index; i++) {
                WriteNode(i, "provider", target);
            }

            for (j = level; j >= entry.Index; j--) {
                CloseNode();
            }

            // Without text, the node key falls back to the renamed reference's file name minus its
            // extension.
            string text = entry.Text != null ? entry.Text : System.IO.Path.GetFileNameWithoutExtension(reference);
            WriteNode(entry.Index, text, target);
            level = entry.Index;
        }

        // Closes the nodes still open, one per remaining level.
        for (; level > 0; level--) {
            CloseNode();
        }
    }

    /// <summary>
    /// Leaves the node element open; WriteEntries closes it through CloseNode once no deeper
    /// entries follow.
    /// </summary>
    private void WriteNode(int level, string key, string target) {
        WriteStartElement("node");
        nodeCount++;
        string id = "rId" + FormatHelper.FormatLongGrouped(nodeCount);
        WriteAttribute("r:id", id);
        WriteIntAttribute("level", level);
        WriteValueElement("key", key);
        WriteStartElement("relationship");
        WriteAttribute("ds:id", target);
        WriteEndElement();
    }

    private void CloseNode() {
        WriteEndElement();
    }

    private void WriteValueElement(string name, string value) {
        // Null or empty values write nothing; otherwise full end elements give explicit closing
        // tags.
        if (StringHelper.IsNotEmpty(value)) {
            WriteStartElement(name);
            WriteStartElement("value");
            WriteString(value);
            WriteFullEndElement();
            WriteFullEndElement();
        }
    }
}
