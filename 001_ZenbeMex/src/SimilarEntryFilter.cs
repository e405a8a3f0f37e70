/*
 * Replaces the parse context's entries with only those item collections in which at least half of
 * the adjacent item pairs have similar values for one looked-up property.
 */
using System.Linq;

/// <summary>
/// Keeps only the item collections whose adjacent items are mostly similar.
/// </summary>
internal sealed class SimilarEntryFilter : IConsumer<ParseContext>
{
    public SimilarEntryFilter()
    {
    }

    public void Apply(ParseContext context)
    {
        context.SetEntries(context.GetEntries().Where(HasSimilarItems).ToArray());
    }

    private static bool HasSimilarItems(ItemCollection3 collection)
    {
        int count = 0;
        int i = 0;
        ILayoutItem prevItem = null;

        foreach (ILayoutItem item in collection.Items())
        {
            if (prevItem != null)
            {
                string current = item?.GetProperty(StringTable2.Lookup(-2076887250)) ?? string.Empty;
                string previous = prevItem.GetProperty(StringTable2.Lookup(-2076887250)) ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(current) && !string.IsNullOrWhiteSpace(previous) && AreSimilar(current, previous))
                    count++;
            }

            i++;
            prevItem = item;
        }
        // With 5 items there are 4 pairs, so at least 2 must be similar. A collection with zero or
        // one item is always kept, since 0 >= -0.5 and 0 >= 0. Blank values never count as
        // similar.
        return count >= ((i - 1) / 2f);
    }

    private static bool AreSimilar(string value, string othValue)
    {
        // Strings count as similar when their computed distance is below 4.
        return StringDistance.Compute(value, othValue) < 4;
    }
}
