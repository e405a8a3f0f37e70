/*
 * Typed list of LeaderContext items stored in CollectionBase's inner list, with an indexer and Add
 * that cast to and from object.
 */
using System.Collections;

internal sealed class ItemCollection8 : CollectionBase
{
    public LeaderContext this[int index]
    {
        get
        {
            return (LeaderContext)List[index];
        }
        set
        {
            List[index] = value;
        }
    }
    public void Add(LeaderContext value)
    {
        List.Add(value);
    }
}
