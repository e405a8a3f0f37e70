/*
 * Keeps parallel lists of integer indices and ddd items; the dwj constructor creates both lists,
 * then hands the source to nal, while the parameterless one leaves both lists null.
 */
using System;
using System.Collections.Generic;

internal partial class IndexedItemList
{
    private List<Int32> indices = null;
    private List<ddd> items = null;

    public IndexedItemList(dwj source)
    {
        this.indices = new List<int>();
        this.items = new List<ddd>();
        this.nal(source);
    }

    public IndexedItemList()
    {
    }
}
