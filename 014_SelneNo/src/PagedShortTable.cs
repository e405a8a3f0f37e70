using System;
using Newtonsoft.Json;

/// <summary>
/// Array Column Provider
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class PagedShortTable
{
    /// <summary>
    /// Four pages of 16 columns each; a column index splits into page (index &gt;&gt; 4) and slot
    /// (index &amp; 0xf), so valid column indices are 0 to 63.
    /// </summary>
    [JsonProperty]
    private short[][][] data = new short[4][][];

    public PagedShortTable()
    {
    }
    /// <summary>
    /// Maps a flat position, column * 16 + element, to the slot in the ExpandRange target that
    /// receives that value.
    /// </summary>
    static readonly short[] indexMap = vdy();

    public PagedShortTable DeepCopy()
    {
        PagedShortTable acol = null;
        try
        {
            acol = new PagedShortTable() { data = this.data };
            // The outer array, each page and each column are copied, so the copy shares no arrays
            // with this table.
            short[][][] tmp = (short[][][])this.data.Clone();
            acol.data = tmp;
            for (int i = 0; i < tmp.Length; i++)
            {
                if (tmp[i] != null)
                {
                    tmp[i] = (short[][])tmp[i].Clone();
                    for (int j = 0; j < tmp[i].Length; j++)
                    {
                        if (tmp[i][j] != null)
                        {
                            short[] source = tmp[i][j];
                            tmp[i][j] = new short[source.Length];
                            source.CopyTo(tmp[i][j], 0);
                        }
                    }
                }
            }
        }
        catch (Exception)
        {
        }

        return acol;
    }
    /// <summary>
    /// Indexer Get
    /// </summary>
    /// <param name="index">Index</param>
    /// <returns>Returns Column</returns>
    public short[] GetValues(int index)
    {
        // Column 35 is page 2, slot 3. A missing page yields null.
        int b = index >> 4;
        if (this.data[b] == null)
            return null;

        return this.data[b][index & 0xf];
    }
    /// <summary>
    /// Gets the column at the index, creating it when missing.
    /// </summary>
    /// <param name="index">Index</param>
    /// <returns>Returns short[] by index</returns>
    public short[] GetOrCreateValues(int index)
    {            
        int b = index >> 4;
        if (this.data[b] == null)
        {
            this.data[b] = new short[16][];
        }
        int c = index & 0xf;
        if (this.data[b][c] == null)
        {
            this.data[b][c] = new short[16];
        }
        return this.data[b][c];
    }
    /// <summary>
    /// Clears the target and writes the values of the columns in the range into it.
    /// </summary>
    /// <param name="to">Target array.</param>
    /// <param name="from">First column.</param>
    /// <param name="to0">Column after the last one.</param>
    public void ExpandRange(short[] to, int from, int to0)
    {
        // Each column covers 16 positions in indexMap. For example, from = 2 starts at position
        // 32.
        int j = from << 4;
        for (int i = 0; i < to.Length; i++)
        {
            // Zeroing first leaves 0 wherever a column is missing.
            to[i] = 0;
        }
        for (int t = from; t < to0; t++)
        {
            short[] b = this.GetValues(t);
            if (b == null)
            {
                // Skipping 16 keeps j aligned with the next column's positions.
                j += 16;
                continue;
            }
            for (int i = 0; i < b.Length; i++)
            {
                to[indexMap[j]] = b[i];
                j++;
            }
        }
    }
    /// <summary>
    /// Removes the column at the index.
    /// </summary>
    /// <param name="index">Index</param>
    public void ClearEntry(int index)
    {
        // Only the column is dropped; the page stays allocated.
        int b = index >> 4;
        if (data[b] != null)
            data[b][index & 0xf] = null;
    }
    /// <summary>
    /// The index is an element index. For example, 300 is column 18 (page 1, slot 2), element 12. A
    /// missing column reads as 0.
    /// </summary>
    private short GetValue(int index)
    {
        short[] lcol = GetValues((index) >> 4);
        int res = (lcol == null) ? 0 : lcol[(index) & 0xf];
        return (short)res;
    }
    private void SetValue(int index, int value)
    {
        // Values are truncated to 16 bits.
        GetOrCreateValues((index) >> 4)[(index) & 0xf] = (short)value;
    }
}
