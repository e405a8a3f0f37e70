using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// A list of name/value pairs looked up by name, ignoring case.
/// </summary>
internal sealed class FillStyle : System.Collections.Generic.IEnumerable<NamePair2>, System.Collections.IEnumerable
{
    /// <summary>
    /// The node this list belongs to.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Aspose.Rendering.GarmenixNode garmenixNode;

    /// <summary>
    /// The stored pairs.
    /// </summary>
    private List<NamePair2> list;

    /// <summary>
    /// Initializes a new instance of the <see cref="FillStyle"/> class.
    /// </summary>
    /// <param name="garmenixNode">The garmenixNode.</param>
    public FillStyle(Aspose.Rendering.GarmenixNode garmenixNode)
    {
        // The node is kept only as a reference. Nothing in this class reads it.
        this.garmenixNode = garmenixNode;
        list = new System.Collections.Generic.List<NamePair2>();
    }

    /// <summary>
    /// Checks whether a pair with the specified name exists.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The System.Boolean.</returns>
    public bool ContainsKey(string name)
    {
        return !(this.FindIndex(name) == -1);
    }

    /// <summary>
    /// Adds a pair or replaces the value of an existing one.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="value">The value.</param>
    public void Add(string name, string value)
    {
        // Names stay unique. An existing name matched in any case keeps its original spelling and
        // position, and only its value is replaced.
        int num = this.FindIndex(name);
        if (num == -1)
        {
            NamePair2 item = new NamePair2(name, value);
            this.list.Add(item);
        }
        else
        {
            this.list[num].SetValue(value);
        }
    }

    /// <summary>
    /// Gets or sets the value for the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The string.</returns>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    public string this[string name]
    {
        get
        {
            int num = this.FindIndex(name);
            if (num == -1)
            {
                // Unlike the setter, the getter never adds. A missing name throws
                // ArgumentException carrying that name, so check ContainsKey first when absence is
                // expected.
                throw new System.ArgumentException(name);
            }
            return this.list[num].GetValue();
        }
        set
        {
            this.Add(name, value);
        }
    }

    /// <summary>
    /// Removes the pair with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    public void Remove(string name)
    {
        // Removing a name that is not present does nothing.
        int num = this.FindIndex(name);
        if (num != -1)
        {
            this.list.RemoveAt(num);
        }
    }

    /// <summary>
    /// Gets the number of pairs.
    /// </summary>
    /// <returns>The int32.</returns>
    public int GetCount()
    {
        return this.list.Count;
    }

    /// <summary>
    /// Gets an enumerator.
    /// </summary>
    /// <returns>The 'System.Collections.Generic.IEnumerator'.</returns>
    public System.Collections.Generic.IEnumerator<NamePair2> GetEnumerator()
    {
        // Pairs come back in insertion order. Adding or removing during enumeration throws, as
        // with any List enumerator.
        return (System.Collections.Generic.IEnumerator<NamePair2>)this.list.GetEnumerator();
    }

    /// <summary>
    /// Gets an enumerator.
    /// </summary>
    /// <returns>The 'System.Collections.IEnumerator'.</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Finds the index of the pair with the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>The int32.</returns>
    private int FindIndex(string name)
    {
        // This is a linear scan, so every lookup, add and remove costs O(n). OrdinalIgnoreCase
        // makes "Fill" and "fill" the same key. The result is -1 when there is no match.
        for (int length = this.GetCount(), i = 0; i < length; i++)
        {
            NamePair2 keyValuePair = this.list[i];
            if (keyValuePair.GetKey().Equals(name, System.StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }
}
