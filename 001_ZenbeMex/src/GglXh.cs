/*
 * SmartTagReader turns a smart tag element from markup into a SmartTag node. It pushes the node on
 * the writer, copies two recognised attributes, and walks the children. The properties child is
 * parsed into CustomXmlProperty entries, and any other child goes to the fallback handler before
 * the node is popped. SizedLayoutFactory is an abstract base that creates a layout and a metrics
 * key from a size.
 */
using ZenbeMex.Markup;
internal abstract class SizedLayoutFactory
{
    public abstract ShapeTransform2 CreateLayout(System.Drawing.SizeF size);

    public abstract ImageSizeKey CreateMetrics(System.Drawing.SizeF size);

    protected SizedLayoutFactory()
    {
    }
}
internal sealed class SmartTagReader
{
    /// <summary>
    /// Must be set through SetFallbackHandler before ReadSmartTag meets an unrecognised child,
    /// because it is called there without a null check.
    /// </summary>
    [ZenbeMex.XAttr.LinkAttribute]
    private TokenVisitor fallbackHandler;

    public SmartTagReader()
    {
    }

    internal void ReadSmartTag(DocumentWriter3 writer)
    {
        SmartTag smartTag = new SmartTag(writer.GetDocument());
        // The node is pushed before children are read so nested content lands inside it; the
        // PopNode at the end must match this push.
        writer.PushNode(smartTag);
        ReaderBase2 reader = writer.GetReader();
        // Unrecognised attribute names are skipped; MoveToElement afterwards moves the reader from
        // the attributes back to the element.
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2077027035))
            {
                smartTag.Element = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076743479))
            {
                smartTag.Uri = reader.GetValue();
            }
        }

        reader.MoveToElement();
        while (reader.ReadNextChild(StringTable2.Lookup(-2076404189)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076396000))
            {
                // The cast requires the writer's reader to be an XmlReaderWrapper.
                ReadProperties((XmlReaderWrapper)reader, smartTag);
            }
            else
            {
                fallbackHandler.HandleElement(writer);
            }
        }

        writer.PopNode(ZenbeMex.NodeType.SmartTag);
    }

    private static void ReadProperties(XmlReaderWrapper reader, SmartTag smartTag)
    {
        while (reader.ReadNextChild(StringTable2.Lookup(-2076396000)))
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076395945))
            {
                ReadProperty(reader, smartTag);
            }
            else
            {
                // Children other than the property element are skipped whole.
                reader.SkipToEnd();
            }
        }
    }

    private static void ReadProperty(XmlReaderWrapper reader, SmartTag smartTag)
    {
        string propertyName = string.Empty;
        string uri = string.Empty;
        string value = string.Empty;
        while (reader.HasAttributes())
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076914704))
            {
                propertyName = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076743479))
            {
                uri = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2076800189))
            {
                value = reader.GetValue();
            }
        }

        // A property is kept only when its name passes StringHelper.IsValid; uri and value stay
        // empty strings when their attributes are absent.
        if (StringHelper.IsValid(propertyName))
        {
            smartTag.Properties.Add(new CustomXmlProperty(propertyName, uri, value));
        }
    }

    internal void SetFallbackHandler(TokenVisitor handler)
    {
        fallbackHandler = handler;
    }
}
