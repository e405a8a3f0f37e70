/*
 * Overrides item enumeration so that an ItemContainer element yields one item built from its text
 * and context, while any other element falls back to the base enumeration.
 */
using System.Collections.Generic;

internal sealed class ItemProvider : FieldFactory
{
    public override IEnumerable<BoundedText> EnumerateItems(TextOperatorBase element)
    {
        if (element is ItemContainer)
        {
            yield return __n076f4b9218156b8fe661ac57(element.GetText(), element.GetContext());
            yield break;
        }

        foreach (BoundedText item in base.EnumerateItems(element))
        {
            yield return item;
        }
    }
}
