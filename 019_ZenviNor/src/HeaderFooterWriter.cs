/// <summary>
/// Writes a resource-defined header or footer string, each followed by the indent and a newline.
/// </summary>
internal sealed class HeaderFooterWriter
{
    public void WriteHeader(StreamStringWriter data)
    {
        data.WriteString(ResourceStrings2.GetString(-923465207) + TextConstants.Indent + TextConstants.NewLine);
    }

    public void WriteFooter(StreamStringWriter data)
    {
        data.WriteString(ResourceStrings2.GetString(-923464730) + TextConstants.Indent + TextConstants.NewLine);
    }
}
