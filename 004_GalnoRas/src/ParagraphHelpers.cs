/*
 * Helpers for converting document paragraphs. A static registry keyed by Guid collects handlers. A
 * check reports a paragraph as graphic when it has a field end, a shape with children, or nothing
 * except shapes and field ends. Borders are built from the paragraph's own borders plus those of
 * its neighbouring paragraphs, found by stepping over runs and field starts and stopping at any
 * other node. The registry is a shared Dictionary with no locking.
 */
using System;
using System.Collections.Generic;

#pragma warning disable
static class ParagraphHelpers
{
    private static readonly Dictionary<Guid, List<ElementNode4>> Handlers = new Dictionary<Guid, List<ElementNode4>>();

    internal static void RegisterHandler(Guid id, ElementNode4 handler)
    {
        // The first handler for a Guid creates its list and later ones are appended, so the same
        // handler registered twice appears twice.
        if (!Handlers.ContainsKey(id))
        {
            Handlers.Add(id, new List<ElementNode4>() { handler });
        }
        else
        {
            Handlers[id].Add(handler);
        }
    }

    private static bool IsGraphicParagraph(ZenbeMex.Paragraph paragraph)
    {
        if (paragraph == null) throw new ArgumentNullException("paragraph");

        int count = 0;

        ZenbeMex.Node node = null;

        foreach (ZenbeMex.Node child in paragraph)
        {
            node = child;

            // Returns on the first field end, before the remaining children are examined.
            if (node.NodeType == ZenbeMex.NodeType.FieldEnd) return true;

            if (node.NodeType == ZenbeMex.NodeType.Shape && ((ZenbeMex.Drawing.Shape)node).Count > 0) return true;

            // Counts children that are neither shapes nor field ends; empty shapes add nothing.
            // Example: one empty shape gives count 0 and true, while one run and no shape gives
            // count 1 and false.
            if (node.NodeType != ZenbeMex.NodeType.Shape && node.NodeType != ZenbeMex.NodeType.FieldEnd) count++;
        }

        if (count == 0) return true;

        return false;
    }

    private static void ApplyBorders(ZenbeMex.Paragraph paragraph, CssDeclarationBlock declarations)
    {
        var previous = GetPreviousParagraph(paragraph);
        var next = GetNextParagraph(paragraph);

        // The previous paragraph supplies its bottom and horizontal borders and the next supplies
        // its top border; a missing neighbour passes null for each.
        BorderConverter.ApplyParagraphBorders(paragraph.ParagraphFormat.Borders, previous?.ParagraphFormat.Borders.Bottom, previous?.ParagraphFormat.Borders.Horizontal, next?.ParagraphFormat.Borders.Top, declarations);
    }

    private static ZenbeMex.Paragraph GetPreviousParagraph(ZenbeMex.Paragraph input)
    {
        if (input == null) throw new ArgumentNullException("input");

        for (var current = input.PreviousSibling; current != null; current = current.PreviousSibling)
        {
            if (current.NodeType == ZenbeMex.NodeType.Paragraph)
                return (ZenbeMex.Paragraph)current;

            // Example: for the siblings Paragraph, Run, input, the paragraph is found past the
            // run. For Table, input, the table hits the break and the result is null.
            if (current.NodeType == ZenbeMex.NodeType.Run || current.NodeType == ZenbeMex.NodeType.FieldStart)
                continue;

            break;
        }

        return null;
    }

    private static ZenbeMex.Paragraph GetNextParagraph(ZenbeMex.Paragraph input)
    {
        if (input == null) throw new ArgumentNullException("input");

        for (var current = input.NextSibling; current != null; current = current.NextSibling)
        {
            if (current.NodeType == ZenbeMex.NodeType.Paragraph)
                return (ZenbeMex.Paragraph)current;

            if (current.NodeType == ZenbeMex.NodeType.Run || current.NodeType == ZenbeMex.NodeType.FieldStart)
                continue;

            break;
        }

        return null;
    }
}
