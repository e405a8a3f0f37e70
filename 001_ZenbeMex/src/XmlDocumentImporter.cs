/*
 * Reads XML from a stream node by node and writes it into a document through a builder, giving
 * each element its own paragraph indented by nesting depth. The constructor must run first because
 * it creates the reader and builder and adjusts the Normal style. ImportNodes drives the read
 * loop, calls UpdateIndent on element, end-element and text nodes, and passes text through
 * NormalizeText. Only the first element is checked for a root that raises a warning.
 */
using System.IO;
using System.Xml;
using ZenbeMex;

internal sealed class XmlDocumentImporter : IStreamHolder
{
    internal XmlDocumentImporter(Stream str, Document doc)
    {
        reader = StringUnescaper.cuvk(str);
        builder = new DocumentBuilder(doc);
        doc.Styles[StyleIdentifier.Normal].finz().bfvw(190);
        doc.Styles[StyleIdentifier.Normal].finz().bfvw(350);
    }

    public bool IsFinished()
    {
        return false;
    }

    public Stream OutputStream()
    {
        return null;
    }

    public void ImportNodes()
    {
        XmlNodeType xmlnodeType = reader.NodeType;
        // True until the first element is read, so that element gets the root check instead of a
        // new paragraph.
        bool flag = true;
        while (reader.Read())
        {
            XmlNodeType nodeType = reader.NodeType;
            switch (nodeType)
            {
                case XmlNodeType.Element:
                    if (flag)
                    {
                        flag = false;
                        WarnOnUnsupportedRoot();
                    }
                    else
                    {
                        builder.InsertParagraph();
                    }

                    UpdateIndent();
                    break;
                case XmlNodeType.EndElement:
                    // An end element that directly follows another end element starts a new
                    // paragraph, so text after a closed child is not added to that child's
                    // paragraph.
                    if (xmlnodeType == XmlNodeType.EndElement)
                    {
                        builder.InsertParagraph();
                    }

                    UpdateIndent();
                    break;
                case XmlNodeType.Text:
                case XmlNodeType.SignificantWhitespace:
                    UpdateIndent();
                    bool flag2 = reader.XmlSpace == XmlSpace.Preserve;
                    builder.Write(XmlDocumentImporter.NormalizeText(reader.Value, flag2));
                    break;
            }

            // Only element, end-element and text nodes update the previous-kind record, so
            // whitespace and comments between two end elements do not break that check.
            if (reader.NodeType == XmlNodeType.Element || reader.NodeType == XmlNodeType.EndElement ||
                reader.NodeType == XmlNodeType.Text)
            {
                xmlnodeType = reader.NodeType;
            }
        }
    }

    private void UpdateIndent()
    {
        int depth = reader.Depth;
        if (depth > 0)
        {
            // The indent grows by 360 per level and is capped at 4320: depth 3 gives 1080, and
            // depth 20 gives 4320.
            int num = depth <= 12 ? depth * 360 : 4320;
            builder.CurrentParagraph.fhfa().emku(num);
            return;
        }

        if (builder.CurrentParagraph.fhfa().emlb() > 0)
        {
            builder.CurrentParagraph.fhfa().bfvw(1160);
        }
    }

    private void WarnOnUnsupportedRoot()
    {
        // A warning is sent only when a callback is set and both the name and the namespace match.
        if (builder.Document.WarningCallback != null && reader.Name == StringTable2.Lookup(-2076687137) &&
            reader.NamespaceURI == StringTable2.Lookup(-2076687155))
        {
            WarningInfo wy = new WarningInfo(WarningType.MajorFormattingLoss, WarningSource.Xml,
                StringTable2.Lookup(-2076686564));
            builder.Document.WarningCallback.Warning(wy);
        }
    }

    private static string NormalizeText(string text, bool preserveSpace)
    {
        // Carriage returns and line feeds become spaces. Tabs and the outer whitespace are kept
        // only when xml:space is preserve.
        string text2 = text.Replace(StringTable2.Lookup(-2076937034), StringTable2.Lookup(-2076895500))
            .Replace('\r', ' ').Replace('\n', ' ');
        if (!preserveSpace)
        {
            text2 = text2.Replace('\t', ' ').Trim();
        }

        return text2;
    }

    private readonly DocumentBuilder builder;

    private readonly XmlTextReader reader;
}
