/*
 * Parses one descriptor element into a qei, returning null when the reader is not on the expected
 * element. ParseRoot reads the element's attributes first, then returns the reader to the element
 * so ParseElements can walk its children. Children go to one of three targets: one kind becomes
 * ItemList2 groups, one goes to ChartFormatter2, and all others become ColorConverter4 entries.
 */
using System;
using System.Collections.Generic;

internal sealed class DescriptorParser : ReaderBase
{
    private DescriptorParser()
    {
    }

    internal static qei ParseRoot(ReaderContext context)
    {
        // A null result tells the caller the element was not a descriptor; nothing has been read
        // from it.
        if (context.akhr().GetLocalName() != StringTable2.Lookup(-2076322290))
        {
            return null;
        }

        qei result = new qei();
        ParseAttributes(context.akhr(), result);
        ParseElements(context, result);
        return result;
    }

    private static void ParseAttributes(ReaderBase2 reader, qei result)
    {
        // Attributes other than the two recognised names are passed to ReaderBase.agvg.
        while (reader.HasAttributes())
        {
            string text = reader.GetLocalName();
            if (text == StringTable2.Lookup(-2076322243))
            {
                result.doal(reader.GetValue());
            }
            else if (text == StringTable2.Lookup(-2076903949))
            {
                result.doam(reader.GetValue());
            }
            else
            {
                ReaderBase.agvg(reader);
            }
        }

        // Moves back to the element so the child loop that follows starts from the element, not
        // from an attribute.
        reader.MoveToElement();
    }

    private static void ParseElements(ReaderContext context, qei result)
    {
        List<ColorConverter4> list = new List<ColorConverter4>();
        List<ItemList2> list2 = new List<ItemList2>();
        ReaderBase2 reader = context.akhr();
        // Reads child elements until the end of the descriptor element, whose name is passed to
        // bcub.
        while (reader.bcub(StringTable2.Lookup(-2076322290)))
        {
            string text = reader.GetLocalName();
            if (text == StringTable2.Lookup(-2076322262))
            {
                ItemList2 items = new ItemList2();
                items.SetItems((IList<IParagraphLayout>)ElementParser2.ParseChildren(reader, context.dzbj()));
                list2.Add(items);
            }
            else if (text == StringTable2.Lookup(-2076322431))
            {
                result.ackg(ChartFormatter2.cstx(context));
            }
            else
            {
                // A null from CreateAndParse drops the element, so the array can be shorter than
                // the number of children.
                ColorConverter4 converter = ElementParser2.CreateAndParse(reader, context.dzbj());
                if (converter != null)
                {
                    list.Add(converter);
                }
            }
        }

        // Arrays are assigned only when something was collected; with three converters, a
        // three-slot array is assigned and then filled in order.
        if (list.Count > 0)
        {
            result.doal(new ColorConverter4[list.Count]);
            for (int num = 0; num < list.Count; num++)
            {
                result.doam()[num] = list[num];
            }
        }

        if (list2.Count <= 0)
        {
            return;
        }

        result.doal(new ItemList2[list2.Count]);
        for (int num2 = 0; num2 < list2.Count; num2++)
        {
            result.doan()[num2] = list2[num2];
        }
    }
}
