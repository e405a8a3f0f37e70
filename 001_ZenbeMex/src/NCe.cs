/*
 * Merges runs of adjacent child elements that have one name and one attribute key and hold only
 * text, and recurses into the rest of the tree. The first element of a run becomes the group, and
 * later ones are removed and their text is collected. SetText then gives the group one text node
 * holding the joined text.
 */
using System.Text;

internal static class NCe
{
    internal static void d(aCe element)
    {
        aCe child;
        aCe group = null;
        StringBuilder stringBuilder = new StringBuilder();
        string groupKey = string.Empty;
        // The bound is inclusive and read again on each pass. The extra pass has child null and
        // flushes a run ending at the last child, while removals shrink the count. Example
        // children a, b, p, c with the same key: a starts a group, b is removed and index steps
        // back, p flushes "ab" into a and is recursed into, and c is flushed as "c" on the extra
        // pass.
        for (int index = 0; index <= element.Y().zCeiFm(); index++)
        {
            child = null;
            if (index < element.Y().zCeiFm())
            {
                child = element.Y()[index] as aCe;
            }
            if (child != null && child.O() == YFP.O(-745914563) && child.Y().zCeiFm() <= 1)
            {
                string childText = string.Empty;
                if (child.Y().zCeiFm() == 1)
                {
                    SCe textNode = child.Y()[0] as SCe;
                    childText = textNode?.v();
                }
                string key = GetAttributesKey(child);
                if (childText != null)
                {
                    if (group == null || key != groupKey)
                    {
                        SetText(group, stringBuilder.ToString());
                        group = child;
                        groupKey = key;
                        stringBuilder.Length = 0;
                    }
                    else
                    {
                        child.n().Y().zCeiFv(child);
                        index--;
                    }
                    stringBuilder.Append(childText);
                    continue;
                }
            }
            SetText(group, stringBuilder.ToString());
            group = null;
            if (child != null)
            {
                d(child);
            }
        }
    }

    private static void SetText(aCe element, string text)
    {
        if (element != null)
        {
            if (element.Y().zCeiFm() > 0)
            {
                element.Y().zCeiFv(element.Y()[0]);
            }
            element.Y().zCeiFd(new SCe(text));
        }
    }

    private static string GetAttributesKey(aCe element)
    {
        if (element.M().b() == 0)
        {
            return string.Empty;
        }

        Vg<string> attributes = new Vg<string>();
        foreach (LCe item in element.M())
        {
            attributes.Add(item.c(), item.LCeiFt());
        }

        StringBuilder stringBuilder = new StringBuilder();
        for (int i = 0; i < attributes.Count; i++)
        {
            stringBuilder.Append(attributes.n(i));
            stringBuilder.Append(YFP.O(-746475989));
            stringBuilder.Append(attributes.c(i));
            stringBuilder.Append(YFP.O(-746544989));
        }

        return stringBuilder.ToString();
    }
}
