using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Used to make an existing IEnumerable collection to be read only.
/// </summary>
/// <typeparam name="T">The type of the collection's item.</typeparam>
internal sealed class ReadOnlyEnumerable<T> : IEnumerable<T>
{
    /// <summary>
    /// Hidden from the debugger view of the wrapper.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IEnumerable<T> collection;

    //----------------------------------------------------------------------

    internal ReadOnlyEnumerable(IEnumerable<T> collection)
    {
        // Null is rejected here, so enumeration never meets a null collection.
        if (collection == null)
            throw new System.ArgumentNullException(StringTable.GetString(1246204813));

        this.collection = collection;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        // The wrapper implements only IEnumerable<T>, so callers cannot cast it back to a
        // modifiable list. Changes to the wrapped collection still show on the next enumeration.
        return this.collection.GetEnumerator();
    }

    public IEnumerator<T> GetEnumerator()
    {
        return this.collection.GetEnumerator();
    }

}
