using System;
using System.Collections.Generic;

/// <summary>
/// Record holding three item lists and a list of extra code ranges.
/// </summary>
internal class LayerCollection : NamedRecord
{
    /// <summary>
    /// The first item list.
    /// </summary>
    protected List<IndexTable3> firstItems = new List<IndexTable3>();

    /// <summary>
    /// The second item list.
    /// </summary>
    protected List<IndexTable3> secondItems = new List<IndexTable3>();

    /// <summary>
    /// The third item list.
    /// </summary>
    protected List<IndexTable3> thirdItems = new List<IndexTable3>();

    /// <summary>
    /// The extra code ranges.
    /// </summary>
    protected List<CodeRange> extras = new List<CodeRange>();

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerCollection"/> class.
    /// </summary>
    /// <param name="recordType">Type of the record.</param>
    /// <param name="recordSize">Size of the record.</param>
    internal LayerCollection(long recordType, int recordSize)
        : base(recordType, recordSize)
    {
    }

    /// <summary>
    /// Gets the first item list.
    /// </summary>
    public List<IndexTable3> GetFirstItems()
    {
        // The live lists are returned, so callers fill and read them in place. The same holds for
        // the second and third lists.
        return this.firstItems;
    }

    /// <summary>
    /// Gets the second item list.
    /// </summary>
    public List<IndexTable3> GetSecondItems()
    {
        return this.secondItems;
    }

    /// <summary>
    /// Gets the third item list.
    /// </summary>
    public List<IndexTable3> GetThirdItems()
    {
        return this.thirdItems;
    }

    /// <summary>
    /// Gets the number of extra code ranges.
    /// </summary>
    /// <returns></returns>
    public int GetExtraCount()
    {
        // Only this class and derived types can add extra ranges. Callers get a count, an indexed
        // item or a copy.
        return extras.Count;
    }

    /// <summary>
    /// Gets the extra code range by index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns></returns>
    public CodeRange GetExtra(int index)
    {
        // Throws ArgumentOutOfRangeException outside 0 to GetExtraCount() - 1.
        return extras[index];
    }

    /// <summary>
    /// Gets the extra code ranges as an array.
    /// </summary>
    /// <returns></returns>
    public CodeRange[] ToExtraArray()
    {
        // Returns a copy, so changes to the array do not reach the record.
        return extras.ToArray();
    }

    internal override string __nd0c16804cceaaf90fd091a74()
    {
        return StringDecoder.DecodeString(312506704);
    }
}
