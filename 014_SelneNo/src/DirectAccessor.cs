/*
 * Text source for a TrueType font: GetText writes XML report sections in a fixed order and returns
 * the XML, and the encoding comes from the same writer.
 */
using System.Text;

internal sealed class DirectAccessor : ITextInfo
{
    private XmlReportWriter writer;

    public DirectAccessor(TrueTypeFont font)
    {
        writer = new XmlReportWriter(font);
    }

    public string GetText()
    {
        writer.WriteFileElement();
        writer.WriteRecordElement();
        writer.WriteRootContent();
        writer.WriteSecondary();
        writer.WritePairs();
        return writer.GetXml();
    }

    public Encoding GetEncoding()
    {
        return writer.GetEncoding();
    }
}
