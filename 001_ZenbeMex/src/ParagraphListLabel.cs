/*
 * Builds list label text from the base prefix, the separator, the tail and a trailing text,
 * letting IsComplete choose which method produces the full string.
 */
using ZenbeMex;
using ZenbeMex.Lists;


internal sealed class ParagraphListLabel : ListLabelBase
{
    internal ParagraphListLabel(Paragraph paragraph, LabelText first, LabelText second, LabelText third, LabelText fourth, bool firstFlag, bool secondFlag)
        : base(paragraph, first, second, third, fourth, firstFlag, secondFlag)
    {
    }

    internal override LabelText FormatLabel(LabelText text, LabelText tail, ListLevel level)
    {
        // Incomplete labels yield null here; FormatPrefix builds their full text instead.
        if (!IsComplete())
        {
            return null;
        }

        return base.FormatPrefix(text, tail) + GetSeparator() + GetTail() + tail;
    }

    internal override LabelText FormatPrefix(LabelText text, LabelText tail)
    {
        LabelText prefix = base.FormatPrefix(text, tail);
        // Complete labels get only the base prefix here, because FormatLabel appends the rest.
        if (IsComplete())
        {
            return prefix;
        }

        return prefix + GetSeparator() + GetTail() + tail;
    }
}
