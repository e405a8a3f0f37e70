/*
 * Carries a format and path plus an optional provider of shard ids, built from a ready provider,
 * an explicit array or a page range. It can report whether those ids are just 1 to pageCount and
 * can fill an empty list with that range.
 */
using System.Collections.Generic;

internal class ShardLayout : HandlerBase
{
    internal IIntListProvider Layout;

    internal ShardLayout(DocumentFormat format, string filePath, IIntListProvider layout) : base(format, filePath)
    {
        this.Layout = layout;
    }

    internal ShardLayout(DocumentFormat format, string filePath, int[] indexes) : base(format, filePath)
    {
        this.Layout = new IntListHolder(indexes);
    }

    internal ShardLayout(DocumentFormat format, string filePath, int pageNumber, int pageCount, SameResourceFontOption sameResourceFontOption) : base(format, filePath)
    {
        this.Layout = new FilteredIntRange(pageNumber, pageCount, sameResourceFontOption);
    }

    public List<int> GetShardIds()
    {
        List<int> result;
        // A null Layout behaves like an empty one.
        if (this.Layout != null)
        {
            result = this.Layout.GetIndices();
        }
        else
        {
            result = new List<int>();
        }
        return result;
    }

    /// <summary>
    /// An empty list counts as sequential; otherwise the ids must be exactly 1..pageCount in order,
    /// so with pageCount 3, [1,2,3] is true and [1,3,2] is false.
    /// </summary>
    public bool HasSequentialIds(int pageCount)
    {
        bool result = false;
        if (this.GetShardIds().Count == 0)
        {
            result = true;
        }
        else if (this.GetShardIds().Count == pageCount)
        {
            result = true;
            for (int i = 1; i <= pageCount; i++)
            {
                if (i != this.GetShardIds()[i - 1])
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }

    public List<int> GetShardIdsOrDefault(int pageCount)
    {
        List<int> list = this.GetShardIds();
        // An empty layout becomes 1..pageCount, for example [1,2,3,4] for 4; a pageCount of 0
        // yields an empty list.
        if (list.Count == 0)
        {
            list = new List<int>(pageCount);
            for (int i = 1; i <= pageCount; i++)
            {
                list.Add(i);
            }
        }
        return list;
    }
}
