/*
 * Builds a list item's label fragment from the mark, number and tab fragments held by the base
 * formatter.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLabelBuilder : ListFormatterBase
{
    internal ListLabelBuilder(Paragraph hostParagraph, Fragment commentProps, Fragment listProps,
        Fragment unorderedListProps, Fragment dropCapProps, bool bulletedList, bool dropCap)
        : base(hostParagraph, commentProps, listProps, unorderedListProps, dropCapProps, bulletedList, dropCap)
    {
    }

    internal override Fragment BuildLabel(Fragment listNumberText, Fragment numberText,
        ListLevel listLevel)
    {
        // A bulleted list with a level gets a label only when the level ends in a tab. A null
        // level falls through to the width check, and a number text of zero width yields null.
        if (IsBulletedList() && listLevel != null)
        {
            if (listLevel.TrailingCharacter == ListTrailingCharacter.Tab)
            {
                return GetMarkProps() + listNumberText + GetTabProps() + numberText;
            }
        }
        else if (!MathUtil.IsZero(numberText.GetWidth()))
        {
            return GetMarkProps() + listNumberText + numberText;
        }
        return null;
    }
}
