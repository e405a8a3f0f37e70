/*
 * Holds CollectionItem objects for a Container2 owner in CollectionBase's inner list. AddRange
 * fills it with new items built from another collection's entries.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ElementCollection2 : CollectionBase
{
    #region Fields

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Exclude]
    internal Container2 Owner;

    #endregion Fields

    #region Constructors

    internal ElementCollection2(Container2 literal)
    {
        this.Owner = literal;
    }

    #endregion Constructors

    #region Indexers

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CollectionItem this[int index]
    {
        get
        {
            // Reading an index outside 0..Count-1 returns null instead of throwing. The setter has
            // no such check, so the inner list itself rejects a bad index.
            if ((index < 0) || (index >= base.InnerList.Count))
            {
                return null;
            }
            return (CollectionItem) base.InnerList[index];
        }
        set
        {
            base.InnerList[index] = value;
        }
    }

    #endregion Indexers

    #region Methods

    internal int Add(CollectionItem item)
    {
        return base.InnerList.Add(item);
    }

    internal void AddRange(ElementCollection2 source)
    {
        CollectionItem item = null;
        for (int i = 0; i < source.Count; i++)
        {
            // Each source entry gets a new CollectionItem passed through yoj, rather than the
            // source entry itself being added.
            item = new CollectionItem();
            item.yoj(source[i]);
            this.Add(item);
        }
    }

    #endregion Methods
}
