/*
 * Writes a document of entry elements. The constructor asks the visitor for a content writer, and
 * WriteArchive emits a root entry, then attached parts, pending parts, settings entries and
 * diagnostic entries, all between StartDocument and EndDocument. Entries go through the writer
 * field, while attached and pending parts write themselves through visitor.GetContentWriter().
 */
using ZenbeMex.XAttr;
internal sealed class ArchiveWriter2 {
    private readonly AttributeWriter2 writer;
    [LinkAttribute]
    private readonly OdtWriterVisitor visitor;
    internal ArchiveWriter2(OdtWriterVisitor d) {
        visitor = d;
        writer = d.CreateContentWriter(StringTable2.Lookup(-2076301317));
    }
    internal void WriteArchive(string mediaType, string version) {
        writer.StartDocument(version);
        WriteEntry(mediaType, StringTable2.Lookup(-2076934812), version);
        foreach (NodeHeader part in visitor.GetAttachedParts()) {
            part.WriteTo(visitor.GetContentWriter());
        }
        WritePendingParts();
        WriteSettingsEntries();
        WriteDiagnosticEntries();
        writer.EndDocument();
    }
    private void WriteDiagnosticEntries() {
        foreach (NodeHeader part in visitor.GetDiagnosticParts()) {
            // Each diagnostic part yields two entries: one for its folder, then one for the part
            // itself. For a value of a/b.xml, GetDirectoryName gives a, which is formatted into
            // the folder entry's path.
            string directory = string.Format(StringTable2.Lookup(-2076583083), System.IO.Path.GetDirectoryName(part.GetValue()));
            WriteEntry(StringTable2.Lookup(-2076583102), directory, null);
            WriteEntry(part.GetKey(), part.GetValue(), null);
        }
    }
    private void WriteSettingsEntries() {
        if (visitor.IsSpaceAfter()) {
            WriteEntry(string.Empty, StringTable2.Lookup(-2076583003), null);
        }
        foreach (NodeHeader part in visitor.GetSettingsParts()) {
            WriteEntry(part.GetKey(), part.GetValue(), null);
        }
    }
    private void WritePendingParts() {
        // A single entry with an empty media type precedes the pending parts, and it is written
        // only when at least one pending part exists.
        if (visitor.GetPendingParts().Count > 0) {
            WriteEntry(string.Empty, StringTable2.Lookup(-2076602198), null);
        }
        foreach (NodeHeader part in visitor.GetPendingParts()) {
            part.WriteTo(visitor.GetContentWriter());
        }
    }
    private void WriteEntry(string mediaType, string fullPath, string version) {
        writer.StartElement(StringTable2.Lookup(-2076294133));
        writer.WriteAttribute(StringTable2.Lookup(-2076294095), mediaType);
        writer.WriteAttributeEscaped(StringTable2.Lookup(-2076294049), fullPath);
        // The version attribute is left out for a null or empty version. Every entry except the
        // root one written by WriteArchive passes null.
        if (!string.IsNullOrEmpty(version)) {
            writer.WriteAttribute(StringTable2.Lookup(-2076578413), version);
        }
        writer.EndElement(StringTable2.Lookup(-2076294133));
    }
}
