/*
 * Reads drawing groups from a DataStream into the document model held by a ReaderContext. Read
 * sets the document's drawing-enabled flag and passes one kind of child to ReadDrawings.
 * ReadDrawings gathers node ids, builds shape and text-box drawings and registers the finished
 * group by its id. Text boxes collect paragraphs, stories and bodies through the paragraph, story
 * and body readers, and both drawing kinds get their reference and offset from
 * ReadShapeDataElements. RegisterLastDrawingRange later turns the last drawing of the last group
 * into a range on a host.
 */
using ZenbeMex;

internal static class DrawingGroupReader
{
    /// <summary>
    /// IsUnsupportedElement checks these names after the literal "a" and "g". Each key is resolved
    /// through StringTable again on every check.
    /// </summary>
    private static readonly int[] UnsupportedElementKeys =
    {
        -746572011, -746009153, -745917352, -745954898, -746090504,
        -746008212, -746086523, -746571941, -746571972, -746091646,
        -746090551, -746090989, -745835957, -746427819, -745753935,
        -745882872, -746090963, -746093548, -746003473, -746093081,
        -746572558, -746093543, -746090914, -746572025, -746395956,
        -746090532, -746582559, -746561318, -746571924
    };

    internal static void Read(ReaderContext ctx)
    {
        DataStream dataStream = ctx.GetDataStream();
        // Enabled is true only when the returned property value equals the same string that is
        // passed as the second argument.
        ctx.GetDocument().GetDrawingSettings().Enabled = dataStream.TryGetProperty(StringTable.Get(-746080314), StringTable.Get(-745846010)) == StringTable.Get(-745846010);

        // Walks the children of the current element. One child name goes to ReadDrawings and every
        // other child is skipped.
        while (dataStream.PeekNextChildNode(StringTable.Get(-746093506)))
        {
            if (dataStream.CurrentNodeName() == StringTable.Get(-746080334))
            {
                ReadDrawings(ctx);
            }
            else
            {
                dataStream.SkipCurrentNode();
            }
        }
    }

    internal static void ReadDrawings(ReaderContext ctx)
    {
        DataStream dataStream = ctx.GetDataStream();
        // Each call builds one group. The collected ids, the drawings and the final registration
        // all go to this instance.
        DrawingGroup shapeData = new DrawingGroup();

        // First pass: records the id of each element that has the matching name and whose path
        // equals either of two strings. The two path checks run independently.
        while (dataStream.CanReadNextElement())
        {
            if (dataStream.CurrentNodeName() == StringTable.Get(-745882630))
            {
                if (dataStream.CurrentNodePath() == StringTable.Get(-745953499))
                {
                    shapeData.AddNodeId(dataStream.CurrentNodeId());
                }

                if (dataStream.CurrentNodePath() == StringTable.Get(-745847930))
                {
                    shapeData.AddNodeId(dataStream.CurrentNodeId());
                }
            }
        }

        // Second pass: text boxes and shapes become drawings in the order they are read. One child
        // kind raises a warning and is skipped, and any other child is skipped without a warning.
        while (dataStream.PeekNextChildNode(StringTable.Get(-746080334)))
        {
            string currentChildNodeName = dataStream.CurrentNodeName();
            if (currentChildNodeName == StringTable.Get(-746080337))
            {
                shapeData.AddDrawing(ReadTextBox(ctx));
            }
            else if (currentChildNodeName == StringTable.Get(-746080354))
            {
                shapeData.AddDrawing(ParseShapeData(dataStream));
            }
            else if (currentChildNodeName == StringTable.Get(-746080370))
            {
                // This child kind raises a data-loss warning and is skipped entirely, including its
                // children.
                ctx.AddWarning(ZenbeMex.WarningType.DataLoss, true, StringTable.Get(-746080334));
                dataStream.SkipCurrentNode();
            }
            else
            {
                dataStream.SkipCurrentNode();
            }
        }

        // The group is registered under its id only after all of its drawings have been added.
        ctx.GetDrawingGroupsById().Add(shapeData.GetId(), shapeData);
    }

    internal static ShapeDrawing ParseShapeData(DataStream dataStream)
    {
        ShapeDrawing shapeData = new ShapeDrawing();
        // Only the shape-data child is read. If that child is absent, this method gives the
        // returned shape no DrawingExtent.
        while (dataStream.PeekNextChildNode(StringTable.Get(-746080354)))
        {
            if (dataStream.CurrentNodeName() == StringTable.Get(-746080390))
            {
                ReadShapeDataElements(dataStream, shapeData);
            }
            else
            {
                dataStream.SkipCurrentNode();
            }
        }

        return shapeData;
    }

    internal static TextBoxDrawing ReadTextBox(ReaderContext ctx)
    {
        DataStream dataStream = ctx.GetDataStream();
        TextBoxDrawing textBox = new TextBoxDrawing();
        while (dataStream.PeekNextChildNode(StringTable.Get(-746080337)))
        {
            string nodeName = dataStream.CurrentNodeName();
            if (nodeName == StringTable.Get(-746080390))
            {
                ReadShapeDataElements(dataStream, textBox);
            }
            else if (nodeName == "h" || nodeName == "p")
            {
                ReadParagraph(ctx, nodeName, textBox);
            }
            else if (nodeName == StringTable.Get(-745851892))
            {
                ReadStory(ctx, textBox);
            }
            else if (nodeName == StringTable.Get(-745852908))
            {
                ReadBody(ctx, textBox);
            }
            else if (IsUnsupportedElement(nodeName))
            {
                ctx.AddWarning(ZenbeMex.WarningType.DataLoss, true, StringTable.Get(-746080428));
                dataStream.SkipCurrentNode();
            }
            else
            {
                dataStream.SkipCurrentNode();
            }
        }

        return textBox;
    }

    private static bool IsUnsupportedElement(string nodeName)
    {
        // Checks the two single-letter names before scanning the table. Returns false when nothing
        // matches.
        if (nodeName == "a" || nodeName == "g")
        {
            return true;
        }

        foreach (int key in UnsupportedElementKeys)
        {
            if (nodeName == StringTable.Get(key))
            {
                return true;
            }
        }

        return false;
    }

    private static void ReadBody(ReaderContext ctx, TextBoxDrawing textBox)
    {
        // ReadBody and ReadStory both create a new Body for the document, fill it with a different
        // reader and append it to the text box in reading order.
        CompositeNode body = new Body(ctx.GetDocument());
        BodyReader.Read(ctx, body);
        textBox.GetContent().Add(body);
    }

    private static void ReadStory(ReaderContext ctx, TextBoxDrawing textBox)
    {
        CompositeNode body = new Body(ctx.GetDocument());
        StoryReader.Read(ctx, body, null);
        textBox.GetContent().Add(body);
    }

    private static void ReadParagraph(ReaderContext ctx, string nodeName, TextBoxDrawing textBox)
    {
        Paragraph paragraph = new Paragraph(ctx.GetDocument());
        // Properties are read before the style lookup. The style's run format, or null when the
        // cache yields no style, is passed to ReadContent. The style is applied only after the
        // content is in place, and Complete runs before the paragraph joins the text box.
        ParagraphReader.ReadProperties(ctx, paragraph);

        ParagraphStyle style = (ParagraphStyle)ctx.GetStyleCache()[ctx.GetStyleCacheKey(), StringTable.Get(-745835653), ctx.GetStyleScope(), true];
        RunFormat runFormat = style == null ? null : style.GetRunFormat();

        ParagraphReader.ReadContent(ctx, paragraph, nodeName, runFormat, null);
        ParagraphReader.ApplyStyle(ctx, style, paragraph);
        ParagraphReader.Complete(paragraph);

        textBox.GetContent().Add(paragraph);
    }

    private static void ReadShapeDataElements(DataStream dataStream, Drawing drawing)
    {
        // Every call replaces any earlier extent, so a second shape-data child resets the
        // reference and offset. The drawing gets an extent even when no child sets a value.
        drawing.SetShapeProperties(new DrawingExtent());
        while (dataStream.PeekNextChildNode(StringTable.Get(-746080390)))
        {
            string nodeName = dataStream.CurrentNodeName();
            if (nodeName == StringTable.Get(-745680069))
            {
                drawing.GetShapeProperties().SetReference(dataStream.ReadElementText());
            }
            else if (nodeName == StringTable.Get(-745671110))
            {
                // The offset text is converted by ValueParser.Parse before it is stored.
                drawing.GetShapeProperties().SetOffset(ValueParser.Parse(dataStream.ReadElementText()));
            }
            else
            {
                dataStream.SkipCurrentNode();
            }
        }
    }

    internal static void RegisterLastDrawingRange(ReaderContext ctx, TextBoxHost host)
    {
        ItemList<DrawingGroup> drawingGroups = ctx.GetDrawingGroups();
        // An empty list or a null last entry leaves the host unchanged.
        if (drawingGroups.Count() <= 0)
        {
            return;
        }

        // Reads the GetDrawingGroups list, not the id map that ReadDrawings fills.
        DrawingGroup lastGroup = drawingGroups[drawingGroups.Count() - 1];
        if (lastGroup == null)
        {
            return;
        }

        // Assumes the last drawing of the last group has extents set; a missing extent would fail
        // here.
        DrawingExtent extent = lastGroup.GetLastDrawing().GetShapeProperties();
        host.GetRanges().Add(new DrawingRange(DrawingRangeKind.Default, extent.GetReference(), extent.GetOffset()));
    }
}
