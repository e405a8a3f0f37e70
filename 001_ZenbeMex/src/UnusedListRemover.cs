/*
 * Consumes a MessageBundle and, for each number listed by its context's cwtz(), switches matching
 * list items to merged culture values. The test in ShouldReplace spans the whole collection: the
 * number must be some list's dprh(), some list must report dprl(), and no list may report dprk(),
 * and these need not be the same list.
 */
using ZenbeMex;
using System.Collections.Generic;
using System.Linq;

internal sealed class UnusedListRemover : IConsumer<MessageBundle>
{
    public UnusedListRemover()
    {
    }

    public void Consume(MessageBundle bundle)
    {
        IEnumerable<int> numbers = bundle.GetContext().cwtz();
        foreach (int number in numbers)
        {
            if (ShouldReplace(number, bundle.GetEntries()))
                ReplaceFormats(number, bundle.GetEntries());
        }
    }

    private static bool ShouldReplace(int number, ICollection<OrderedItemList> lists)
    {
        bool hasNumber = lists.Any(x => x.dprh() == number);
        bool hasMarked = lists.Any(x => x.dprl());
        bool hasExcluded = lists.Any(x => x.dprk());
        return hasNumber && hasMarked && !hasExcluded;
    }

    private static bool ContainsNumber(int number, OrderedItemList list)
    {
        return list.GetItems().Any(x => x.dsjx() == number);
    }

    private static bool IsFirstOfSeveral(int number, OrderedItemList list)
    {
        return list.GetDistinctKeys().FirstOrDefault() == number && list.GetDistinctKeys().Count() >= 2;
    }

    private static void ReplaceFormats(int number, ICollection<OrderedItemList> lists)
    {
        // Matching items from all lists are gathered into an array before any is changed. Primary
        // becomes PrimaryMerged and Secondary becomes SecondaryMerged; any other culture is kept.
        foreach (var item in lists.SelectMany(x => x.GetItems()).Where(x => x.dsjx() == number).ToArray())
        {
            switch (item.GetCulture())
            {
                case nkc.Primary:
                    item.SetCulture(nkc.PrimaryMerged);
                    break;
                case nkc.Secondary:
                    item.SetCulture(nkc.SecondaryMerged);
                    break;
                default:
                    item.SetCulture(item.GetCulture());
                    break;
            }
        }
    }
}
