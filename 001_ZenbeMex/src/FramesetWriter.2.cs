/*
 * Writes the document's frameset tree as nested elements, one per frame or frameset, recursing
 * through ChildFramesets. Nothing is written when the document has no frameset or its top frameset
 * has no children. Frames get a name attribute; framesets get spacing, border, default URL and
 * scrollbar settings; both get two flags and an id.
 */
using ZenbeMex;
using ZenbeMex.Framesets;

/// <summary>
/// Helper class containing methods for frameset exporting.
/// </summary>
internal static class FramesetWriter
{
    internal static void WriteFrameset(Document doc, ElementWriter3 writer, bool usePicSaver, string dirPath)
    {
        if (doc.Frameset == null || doc.Frameset.ChildFramesets.Count == 0)
            return;

        // Only the obdera passes nested as true; every child uses the frameset attribute writer.
        ExportFrameset(writer, doc.Frameset, usePicSaver, true, dirPath);
    }

    private static void ExportFrameset(ElementWriter3 writer, Frameset frameset, bool usePicSaver, bool nested, string dirPath)
    {
        // The element name depends on IsFrame, and the matching Close comes after the children.
        writer.Tag(frameset.IsFrame() ? StringTable2.Lookup(-2076265251) : StringTable2.Lookup(-2076262795));

        // ExportFrameAttributes opens and closes an element of its own, while
        // ExportFramesetAttributes adds at most one attribute.
        if (nested)
            ExportFrameAttributes(writer, frameset);
        else
            ExportFramesetAttributes(writer, frameset);

        if (frameset.IsFrame())
        {
            writer.Attribute(StringTable2.Lookup(-2076265268), WordEnumMappings.FormatFrameText(frameset.GetFrameName()));
        }
        else
        {
            writer.AttributeNumber(StringTable2.Lookup(-2076265232), frameset.GetFrameSpacing());
            writer.AttributeNumber(StringTable2.Lookup(-2076265245), frameset.GetFrameBorderWidth());
            writer.Attribute(StringTable2.Lookup(-2076419453), frameset.GetFrameBorderColor());

            if (frameset.FrameDefaultUrl != null)
            {
                // With usePicSaver, the URL is saved through the document's resource saver,
                // reached by casting the writer to XmlWriter, and the returned string goes into a
                // child element that is closed at once; otherwise the URL is written as it is.
                if (usePicSaver)
                {
                    string url = ((XmlWriter)(object)writer).GetDocument().GetResourceSaver().SaveResource(dirPath, frameset.FrameDefaultUrl, true);
                    writer.Tag(StringTable2.Lookup(-2076264674));
                    writer.AttributeMapped(StringTable2.Lookup(-2076318540), url);
                    writer.Close();
                }
                else
                {
                    writer.Attribute(StringTable2.Lookup(-2076264674), frameset.FrameDefaultUrl);
                }
            }

            // Auto writes nothing; Yes and any other value choose between two strings.
            if (frameset.GetScrollbarVisibility() != FrameBorderKind2.Auto)
            {
                writer.Attribute(StringTable2.Lookup(-2076264697), frameset.GetScrollbarVisibility() == FrameBorderKind2.Yes ? StringTable2.Lookup(-2077014266) : StringTable2.Lookup(-2076767933));
            }
        }

        writer.AttributeFlag(StringTable2.Lookup(-2076264651), frameset.IsRunningInNotes());
        writer.AttributeFlag(StringTable2.Lookup(-2076264611), frameset.IsFrameLinkToFile);
        writer.Attribute(StringTable2.Lookup(-2076264640), frameset.GetFrameId());

        foreach (Frameset childFrameset in frameset.ChildFramesets)
        {
            ExportFrameset(writer, childFrameset, usePicSaver, false, dirPath);
        }

        writer.Close();
    }

    private static void ExportFrameAttributes(ElementWriter3 writer, Frameset frame)
    {
        writer.Tag(StringTable2.Lookup(-2076264590));
        writer.Attribute(StringTable2.Lookup(-2076271313), frame.GetFrameWidth(), 0);
        writer.Attribute(StringTable2.Lookup(-2076401595), frame.GetFrameWidthText());
        string url = WordEnumMappings.FormatFrameText(frame.GetFrameSource());
        // The formatted source is written only when StringHelper.IsValid accepts it.
        if (StringHelper.IsValid(url))
        {
            writer.WriteBoolOrTag(string.Format(StringTable2.Lookup(-2076425114), url), true);
        }

        writer.Close();
    }

    private static void ExportFramesetAttributes(ElementWriter3 writer, Frameset frameset)
    {
        // The word stays empty unless the type is Columns or Rows; the formatted text is written
        // only when it differs from one fixed string.
        string cols = string.Empty;

        if (frameset.GetFrameType() == FrameMarginKind.Columns)
            cols = StringTable2.Lookup(-2076896335);
        else if (frameset.GetFrameType() == FrameMarginKind.Rows)
            cols = StringTable2.Lookup(-2076847916);

        cols = string.Format(StringTable2.Lookup(-2076897589), frameset.GetFramesetSize(), cols);
        if (cols != StringTable2.Lookup(-2076264551))
        {
            writer.Attribute(StringTable2.Lookup(-2076262819), cols);
        }
    }
}
