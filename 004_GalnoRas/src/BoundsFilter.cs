/*
 * Reduces a list of ShapeStyleBase entries in four passes that Normalize runs in order.
 * FilterValid copies the entries whose line and text colors both differ from the fill color.
 * RemoveDominatedEntries and RemoveDuplicates then remove entries from that copy in place, and
 * RemoveContained builds the final list. The caller's list is not changed, and each pass sees only
 * what the previous pass kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class BoundsFilter
{
    internal static List<ShapeStyleBase> Normalize(List<ShapeStyleBase> duplicateShapes)
    {
        List<ShapeStyleBase> textMLs = FilterValid(duplicateShapes);

        RemoveDominatedEntries(textMLs);
        RemoveDuplicates(textMLs);
        return RemoveContained(textMLs);
    }

    internal static List<ShapeStyleBase> FilterValid(List<ShapeStyleBase> duplicateShapes)
    {
        List<ShapeStyleBase> textMLs = new List<ShapeStyleBase>();

        for (int i = 0; i < duplicateShapes.Count; i++)
        {
            if (!duplicateShapes[i].LineColor().EqualsColor(duplicateShapes[i].FillColor()) &&
                !duplicateShapes[i].TextColor().EqualsColor(duplicateShapes[i].FillColor()))
            {
                textMLs.Add(duplicateShapes[i]);
            }
        }
        return textMLs;
    }

    internal static void RemoveDominatedEntries(List<ShapeStyleBase> textMLs)
    {
        int i = 0;
        while (i < textMLs.Count)
        {
            // An entry is removed when any other entry meets all ten comparisons, and the strict
            // comparisons mean an entry never matches itself. Opacity only needs to be below twice
            // the current value, so an opacity of 0.4 lets anything under 0.8 pass; thickness
            // works the same way.
            if (textMLs.Any(s=> 
                    s.FillColor().Start() < textMLs[i].FillColor().Start() &&
                    s.FillColor().End() < textMLs[i].FillColor().End() &&
                    
                    s.LineColor().Start() < textMLs[i].LineColor().Start() &&
                    s.LineColor().End() > textMLs[i].LineColor().End() && 

                    s.TextColor().Start() > textMLs[i].TextColor().Start() &&
                    s.TextColor().End() < textMLs[i].TextColor().End() &&

                    s.ShadowColor().Start() > textMLs[i].ShadowColor().Start() &&
                    s.ShadowColor().End() > textMLs[i].ShadowColor().End() &&

                    s.Opacity() < textMLs[i].Opacity() * 2 &&
                    s.Thickness() < textMLs[i].Thickness() * 2))
            {
                // i stays put so that the element shifted into this index is checked next. Entries
                // already removed no longer count as dominators for later ones.
                textMLs.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
    }

    internal static void RemoveDuplicates(List<ShapeStyleBase> textMLs)
    {
        for (int i1 = 0; i1 < textMLs.Count; i1++)
        {
            int i2 = i1 + 1;
            while (i2 < textMLs.Count)
            {
                // When the earlier entry IsChildOf the later one, the later one is removed and the
                // earlier one is kept. i2 advances only when nothing was removed.
                if (textMLs[i1].IsChildOf(textMLs[i2]))
                {
                    textMLs.RemoveAt(i2);
                }
                else
                {
                    i2++;
                }
            }
        }
    }

    internal static List<ShapeStyleBase> RemoveContained(List<ShapeStyleBase> textMLs)
    {
        List<ShapeStyleBase> result = new List<ShapeStyleBase>();

        for (int i = 0; i < textMLs.Count; i++)
        {
            bool include1 = false;
            
            for (int i2 = 0; i2 < textMLs.Count; i2++)
            {
                // An entry is dropped if IsSameStyle is true against any other index, so two
                // entries that each report the same style for the other are both dropped. An empty
                // list gives an empty result.
                if (i != i2 && textMLs[i].IsSameStyle(textMLs[i2]))
                {
                    include1 = true;
                }
            }
            if (!include1)
            {
                result.Add(textMLs[i]);
            }
        }
        return result;
    }
}
