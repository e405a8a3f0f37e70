/*
 * Binary record holding a header and a list of code tables; GetItems returns a new array copy on
 * each call.
 */
using System.Collections.Generic;

internal sealed class RangeBlock : BinaryRecord
{
    private IndexTable3 header;

    private List<CodeTable2> items = new List<CodeTable2>();

    internal RangeBlock(long offset, long length)
        : base(offset, length)
    {
    }

    public IndexTable3 GetHeader()
    {
        return this.header;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public CodeTable2[] GetItems()
    {
        return this.items.ToArray();
    }
}
