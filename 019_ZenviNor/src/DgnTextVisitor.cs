/*
 * Collects distinct, cleaned-up strings from DGN text elements into a list the caller supplies.
 * Multi-text and cell-header elements are walked by sending each child back through this same
 * visitor, so nested text ends up in the one list.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Dgn.DgnElements;

internal sealed class DgnTextVisitor : ElementVisitor4
{
    private List<string> texts;

    internal DgnTextVisitor(List<string> texts)
    {
        this.texts = texts;
    }

    internal override void Visit(DgnTextElement element)
    {
        if (element == null)
        {
            return;
        }

        string text = element.Text ?? string.Empty;
        // Characters are substituted before markers and formatting are removed. Trailing NULs are
        // trimmed last, so text that is empty after all cleanup is skipped.
        text = text.Replace('É', '*').Replace('È', '*').Replace('Ø', '*').Replace('^', '°');
        text = TextHelpers2.RemoveMarkers(text);
        text = TextHelpers2.StripFormatting(text);
        text = text.TrimEnd('\0');

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        // Contains is a linear scan. Duplicates are dropped and the first-seen order is kept.
        if (!texts.Contains(text))
        {
            texts.Add(text);
        }
    }

    internal override void Visit(DgnMultiTextElement element)
    {
        if (element == null)
        {
            return;
        }

        // Every entry in Strings must be a DgnTextElement, because any other type makes the cast
        // throw.
        foreach (DgnDrawableEntityBase entity in element.Strings)
        {
            ((DgnTextElement)entity).Visit(this);
        }
    }

    internal override void Visit(DgnCellHeaderElement element)
    {
        if (element == null)
        {
            return;
        }

        foreach (DgnDrawableEntityBase entity in element.Childs)
        {
            entity.Visit(this);
        }
    }
}
