/*
 * Bundles a data holder, a list of items, a leading child record and a trailing render-settings
 * record through get/set pairs with no checks. All four start as null.
 */
using System.Collections.Generic;

/// <summary>
/// Holds the parts of an object record.
/// </summary>
internal sealed class ObjectRecord5 : ComponentBase2
{
    private DataHolder dataHolder;
    /// <summary>
    /// The list is stored and returned by reference, so adding to what GetItems returns changes
    /// this record.
    /// </summary>
    private List<ValueHolder2> items;
    private ChildRecord leader;
    private RenderSettings6 trailer;

    public DataHolder GetDataHolder()
    {
        return dataHolder;
    }

    public void SetDataHolder(DataHolder value)
    {
        dataHolder = value;
    }

    public List<ValueHolder2> GetItems()
    {
        return items;
    }

    public void SetItems(List<ValueHolder2> value)
    {
        items = value;
    }

    public ChildRecord GetLeader()
    {
        return leader;
    }

    public void SetLeader(ChildRecord value)
    {
        leader = value;
    }

    public RenderSettings6 GetTrailer()
    {
        return trailer;
    }

    public void SetTrailer(RenderSettings6 value)
    {
        trailer = value;
    }
}
