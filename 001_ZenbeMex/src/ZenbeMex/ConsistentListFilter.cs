/*
 * Keeps only the bundle entries whose adjacent items mostly format to similar text, then replaces
 * the bundle's entries with the filtered array.
 */
using System.Linq.Expressions;

namespace ZenbeMex
{
    internal sealed class ConsistentListFilter : IConsumer<MessageBundle>
    {
        public ConsistentListFilter()
        {
        }
        public void Consume(MessageBundle bundle)
        {
            bundle.SetEntries(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Where(bundle.GetEntries(), IsConsistent)));
        }
        private static bool IsConsistent(OrderedItemList list)
        {
            int similarCount = 0;
            int itemCount = 0;
            ZenbeMex.FormattedValue previous = null;
            foreach (ZenbeMex.FormattedValue current in list.GetItems())
            {
                if (previous != null)
                {
                    string currentText = current?.FormatWith(ZenbeMex.StringTable.cgza(1247024417)) ?? string.Empty, previousText = previous.FormatWith(ZenbeMex.StringTable.cgza(1247024417)) ?? string.Empty;
                    if (!string.IsNullOrWhiteSpace(currentText) && !string.IsNullOrWhiteSpace(previousText) && AreSimilar(currentText, previousText))
                    {
                        similarCount++;
                    }
                }
                itemCount++;
                previous = current;
            }
            // At least half the adjacent pairs must be similar. Five items give 4 pairs and need
            // 2; an empty or one-item list always passes, because the bound is -0.5 or 0. A pair
            // where either text is blank never counts.
            return similarCount >= (itemCount - 1)/2.0f;
        }
        private static bool AreSimilar(string first, string second)
        {
            // Two texts count as similar when EditDistance.ayrk returns less than 4.
            return ZenbeMex.EditDistance.ayrk(first, second) < 4;
        }
    }
}
