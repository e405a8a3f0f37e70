/*
 * A typed list of CollectionItem3. Items are added through InnerList, so the CollectionBase insert
 * hooks do not run for them.
 */
using System.Collections;

internal sealed class PaletteCache : CollectionBase
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public CollectionItem3 this[int index]
    {
        get
        {
            return (CollectionItem3)InnerList[index];
        }
    }

    internal void AddItem(CollectionItem3 item)
    {
        InnerList.Add(item);
    }
}
