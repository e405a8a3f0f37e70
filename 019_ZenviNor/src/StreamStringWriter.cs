/// <summary>
/// Writes text to a StreamContainer as UTF-8 bytes. WriteField wraps a value in quotes and treats
/// null as an empty field. WriteList places its fields between TextConstants.Comment and
/// TextConstants.Prefix and puts a separator after every field except the last; three items get
/// separators after the first two. A true writeComma adds TextConstants.Marker after the field or
/// list.
/// </summary>
internal sealed class StreamStringWriter
{
    private ZenviNor.StreamContainer container;
    private System.Text.Encoding encoding = System.Text.Encoding.UTF8;
    public StreamStringWriter(ZenviNor.StreamContainer container)
    {
        this.container = container;
    }

    internal void WriteString(string value)
    {
        var buffer = this.encoding.GetBytes(value);

        this.container.Write(buffer);
    }

    internal void WriteField(string value, bool writeComma)
    {
        // The value is wrapped in single quotes; a quote inside the value is written doubled.
        this.WriteString("'" + value?.Replace("'", "''") + "'");

        WriteSeparator(writeComma);
    }

    internal void WriteList(ZenviNor.FileFormats.Ifc.IfcCollection<string> value, bool writeComma)
    {
        this.WriteString(TextConstants.Comment);

        int index = 0;
        foreach (string item in value)
        {
            index++;
            this.WriteField(item, index < value.Count);
        }

        this.WriteString(TextConstants.Prefix);

        WriteSeparator(writeComma);
    }

    private void WriteSeparator(bool writeComma)
    {
        if (writeComma)
        {
            this.WriteString(TextConstants.Marker);
        }
    }
}
