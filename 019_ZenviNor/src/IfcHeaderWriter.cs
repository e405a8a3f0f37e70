/*
 * Writes the header section of an IFC text file: an opening string from the resource table, then
 * the description, file name and schema parts in that order, then TextConstants.SectionEnd. Each
 * part starts with its own resource-table keyword followed by TextConstants.Comment, writes its
 * fields and lists, and ends with TextConstants.PrefixedNewLine. Changing the order of the calls
 * in Write changes the order of the parts in the output.
 */
using ZenviNor.FileFormats.Ifc.Header;

internal sealed class IfcHeaderWriter {
    public void Write(ZenviNor.FileFormats.Ifc.Header.IfcHeader header, StreamStringWriter writer) {
        writer.WriteString(ResourceStrings2.GetString(-923320277) + TextConstants.Indent + TextConstants.NewLine);
        this.WriteDescription(header.Description, writer);
        this.WriteFileName(header.Name, writer);
        this.WriteSchema(header.Schema, writer);
        writer.WriteString(TextConstants.SectionEnd);
    }

    private void WriteDescription(ZenviNor.FileFormats.Ifc.Header.IfcFileDescription description, StreamStringWriter writer) {
        writer.WriteString(ResourceStrings2.GetString(-923465134) + TextConstants.Comment);
        // In every record, the boolean is true for each item but the last.
        writer.WriteList(description.Description, true);
        writer.WriteField(description.ImplementationLevel, false);
        writer.WriteString(TextConstants.PrefixedNewLine);
    }

    private void WriteFileName(ZenviNor.FileFormats.Ifc.Header.IfcFileName fileName, StreamStringWriter writer) {
        // These seven items are written in a fixed order, with false passed only for the last one,
        // Authorization.
        writer.WriteString(ResourceStrings2.GetString(-923465173) + TextConstants.Comment);
        writer.WriteField(fileName.Name, true);
        writer.WriteField(fileName.Timestamp, true);
        writer.WriteList(fileName.Author, true);
        writer.WriteList(fileName.Organization, true);
        writer.WriteField(fileName.PreprocessorVersion, true);
        writer.WriteField(fileName.OriginatingSystem, true);
        writer.WriteField(fileName.Authorization, false);
        writer.WriteString(TextConstants.PrefixedNewLine);
    }

    private void WriteSchema(ZenviNor.FileFormats.Ifc.Header.IfcFileSchema schema, StreamStringWriter writer) {
        writer.WriteString(ResourceStrings2.GetString(-923465157) + TextConstants.Comment);
        // The schema record has a single list, so it takes false.
        writer.WriteList(schema.SchemaIdentifiers, false);
        writer.WriteString(TextConstants.PrefixedNewLine);
    }
}
