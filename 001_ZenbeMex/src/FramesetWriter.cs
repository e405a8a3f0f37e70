/// <summary>
/// Serializes a document's frameset tree through an ElementWriter4 by recursive descent. Each node
/// opens an element, writes its properties, recurses into its children in order and then closes, so
/// the output nesting mirrors the tree. Only the root gets splitbar settings, and every other node
/// gets a size instead. A default URL is written either inline or as a relationship value resolved
/// for partName.
/// </summary>
internal static class FramesetWriter
{
    internal static void WriteFrameset(ZenbeMex.Document document, ElementWriter4 writer, bool exportAsRelationship, string partName)
    {
        // A missing frameset, or one without children, writes nothing.
        if (document.Frameset != null && document.Frameset.ChildFramesets.Count != 0)
        {
            FramesetWriter.WriteFramesetNode(writer, document.Frameset, exportAsRelationship, true, partName);
        }
    }

    private static void WriteFramesetNode(ElementWriter4 writer, ZenbeMex.Framesets.Frameset frameset, bool exportAsRelationship, bool isRoot, string partName)
    {
        // fgdr() chooses both the element name and which property set is written below.
        writer.brdo(frameset.fgdr() ? StringTable.cgza(1247774807) : StringTable.cgza(1247778479));
        if (isRoot)
        {
            FramesetWriter.WriteSplitbar(writer, frameset);
        }
        else
        {
            FramesetWriter.WriteFrameSize(writer, frameset);
        }
        if (frameset.fgdr())
        {
            writer.eycm(StringTable.cgza(1247774790), WordEnumConverter.eslv(frameset.fgdn()));
        }
        else
        {
            writer.eycn(StringTable.cgza(1247774762), frameset.fgdo());
            writer.eycn(StringTable.cgza(1247774757), frameset.fgdp());
            writer.eycm(StringTable.cgza(1247640607), frameset.fgdi());
            if (frameset.FrameDefaultUrl != null)
            {
                if (exportAsRelationship)
                {
                    // The writer must be a DocumentWriter here or the cast throws. The source
                    // document's lookup turns the URL into the value stored in a child element.
                    string value = ((DocumentWriter)writer).GetSourceDocument().dlmu().bijm(partName, frameset.FrameDefaultUrl, true);
                    writer.brdo(StringTable.cgza(1247774736));
                    writer.brdp(StringTable.cgza(1247590912), value);
                    writer.brdo();
                }
                else
                {
                    writer.eycm(StringTable.cgza(1247774736), frameset.FrameDefaultUrl);
                }
            }
            // Auto writes nothing; On maps to one string and every other value to another.
            if (frameset.fgdq() != FrameLinkType.Auto)
            {
                writer.eycm(StringTable.cgza(1247776761), (frameset.fgdq() == FrameLinkType.On) ? StringTable.cgza(1246911145) : StringTable.cgza(1247160370));
            }
        }
        writer.eyco(StringTable.cgza(1247776751), frameset.fgdj());
        writer.eyco(StringTable.cgza(1247776727), frameset.IsFrameLinkToFile);
        writer.eycm(StringTable.cgza(1247776698), frameset.fgdh());
        foreach (ZenbeMex.Framesets.Frameset child in frameset.ChildFramesets)
        {
            FramesetWriter.WriteFramesetNode(writer, child, exportAsRelationship, false, partName);
        }
        // The parameterless brdo closes the element opened at the top, after all children.
        writer.brdo();
    }

    private static void WriteSplitbar(ElementWriter4 writer, ZenbeMex.Framesets.Frameset frameset)
    {
        writer.brdo(StringTable.cgza(1247776692));
        writer.eycm(StringTable.cgza(1247785383), frameset.fgdu(), 0);
        writer.eycm(StringTable.cgza(1247643217), frameset.fgdt());
        string text = WordEnumConverter.eslv(frameset.fgds());
        // The toggle is written only when dwlf accepts the converted text.
        if (StringHelper.dwlf(text))
        {
            writer.WriteToggle(string.Format(StringTable.cgza(1247631922), text), true);
        }
        writer.brdo();
    }

    private static void WriteFrameSize(ElementWriter4 writer, ZenbeMex.Framesets.Frameset frameset)
    {
        string text = string.Empty;
        // Percent and Relative each add a unit suffix; any other unit leaves it empty.
        if (frameset.fgdl() == FrameSizeUnit.Percent)
        {
            text = StringTable.cgza(1247031633);
        }
        else if (frameset.fgdl() == FrameSizeUnit.Relative)
        {
            text = StringTable.cgza(1247081012);
        }
        text = string.Format(StringTable.cgza(1247028110), frameset.fgdm(), text);
        // A formatted size equal to this table string is skipped.
        if (text != StringTable.cgza(1247776659))
        {
            writer.eycm(StringTable.cgza(1247778519), text);
        }
    }
}
