/*
 * Measures the extent a paragraph needs: its width is the widest single word or qualifying shape,
 * and the paragraph's indents are added through Inflate. MeasureParagraph walks the child nodes
 * and skips field code. MeasureNode, MeasureWords, AddWord and FinishWord share the mInWord and
 * mWordWidth fields to build up each word's width. Every word is finished at the end of the node
 * it started in, so this state never carries from one node to the next.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;

internal sealed class ParagraphWidthMeasurer
{
    private bool mInWord;
    private double mWordWidth;

    internal Extent MeasureParagraph(Paragraph paragraph)
    {
        Extent extent = new Extent();
        int fieldDepth = 0;
        // fieldDepth rises at a field start and falls at its separator, or at its end when there
        // is no separator. Field code is therefore skipped, while the result text after a
        // separator is measured.
        foreach (Node node in paragraph.GetChildNodes(NodeType.Any, false))
        {
            switch (node.NodeType)
            {
                case NodeType.FieldStart:
                    fieldDepth++;
                    break;
                case NodeType.FieldSeparator:
                    fieldDepth--;
                    break;
                case NodeType.FieldEnd:
                    if (!((FieldEnd)node).HasSeparator)
                        fieldDepth--;
                    break;
                default:
                    if (fieldDepth == 0)
                        MeasureNode(node, extent);
                    break;
            }

            // Because a word is finished after each node, a word split across two runs counts as
            // two words.
            if (mInWord)
                FinishWord(extent);
        }

        ParagraphFormat format = paragraph.ParagraphFormat;
        // A negative first-line indent adds its magnitude: left 36, right 0 and first-line -18
        // give 54.
        double indent = format.LeftIndent + format.RightIndent;
        if (format.FirstLineIndent < 0d)
            indent -= format.FirstLineIndent;
        extent.Inflate(indent);
        return extent;
    }

    private void MeasureNode(Node node, Extent extent)
    {
        NodeType type = node.NodeType;
        if (type != NodeType.Shape && type != NodeType.GroupShape)
        {
            if (type == NodeType.Run)
            {
                Run run = (Run)node;
                FontBase font = GetFont(run.Font, run.GetOwnerDocument());
                string text = run.Text;
                MeasureWords(font, text, extent);
                // The height grows by the measured width of the run's text.
                extent.Height(extent.Height() + font.MeasureWidth(text));
            }
        }
        else
        {
            ShapeBase shape = (ShapeBase)node;
            // Only inline shapes and shapes with square wrapping on both sides count. Each one
            // widens the extent to the shape's width and adds that width to the height.
            if (shape.IsInline || shape.WrapType == WrapType.Square && shape.WrapSide == WrapSide.Both)
            {
                extent.Width(Math.Max(extent.Width(), shape.Width));
                extent.Height(extent.Height() + shape.Width);
            }
        }
    }

    private void MeasureWords(FontBase font, string text, Extent extent)
    {
        int start = 0;
        int length = 0;
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            // Whitespace and hyphens end a word. For "ab cd" the widths of ab and cd are taken
            // separately and the larger one wins.
            if (char.IsWhiteSpace(c) || c == '-')
            {
                if (mInWord)
                {
                    AddWord(font, text, start, length);
                    FinishWord(extent);
                    length = 0;
                }
            }
            else
            {
                if (!mInWord)
                {
                    mInWord = true;
                    start = i;
                }
                length++;
            }
        }

        // A word still open at the end of the text is added but left open, and MeasureParagraph
        // finishes it after the node.
        if (mInWord)
            AddWord(font, text, start, length);
    }

    private void AddWord(FontBase font, string text, int start, int length)
    {
        string word = text.Substring(start, length);
        mWordWidth += font.MeasureWidth(word);
    }

    private void FinishWord(Extent extent)
    {
        extent.Width(Math.Max(extent.Width(), mWordWidth));
        mWordWidth = 0d;
        mInWord = false;
    }

    private static FontBase GetFont(Font font, Document document)
    {
        // The size is cast to float for the document's font cache.
        return document.GetFontCache().GetFont(font.Name, (float)font.Size, font.GetFontStyle());
    }
}
