using System.Text;

/// <summary>
/// List of drawing states
/// </summary>
internal sealed class ItemTable
{
    /// <summary>
    /// Items list
    /// </summary>
    private ValueBase[] items;

    /// <summary>
    /// States of items
    /// </summary>
    private short[] states;

    /// <summary>
    /// Parent data model
    /// </summary>
    private ParseContext model;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemTable"/> class
    /// </summary>
    internal ItemTable(ParseContext objectList)
    {
        this.model = objectList;
        // Both arrays hold count + 1 entries, so indices 0 through cshn() inclusive are valid.
        int count = objectList.cshn() + 1;
        this.items = new ValueBase[count];
        // Each state is a set of independent bits: 0x01 marked, 0x02 locked, 0x04 hidden.
        this.states = new short[count];
    }

    /// <summary>
    /// Item indexer
    /// </summary>
    public ValueBase GetItem(int index)
    {
        return this.items[index];
    }

    /// <summary>
    /// Item indexer
    /// </summary>
    public void SetItem(int index, ValueBase value)
    {
        this.items[index] = value;
    }

    /// <summary>
    /// Marked flag
    /// </summary>
    public bool IsMarked(int index)
    {
        return (this.states[index] & 0x01) != 0;
    }

    public void SetMarked(int index, bool value)
    {
        if (value)
        {
            this.states[index] |= 0x01;
        }
        else
        {
            // Clearing one flag leaves the other bits as they are.
            this.states[index] &= unchecked((short)~0x01);
        }
    }

    /// <summary>
    /// Locked flag
    /// </summary>
    public bool IsLocked(int index)
    {
        return (this.states[index] & 0x02) != 0;
    }

    public void SetLocked(int index, bool value)
    {
        if (value)
        {
            this.states[index] |= 0x02;
        }
        else
        {
            this.states[index] &= unchecked((short)~0x02);
        }
    }

    /// <summary>
    /// Hidden flag
    /// </summary>
    public bool IsHidden(int index)
    {
        return (this.states[index] & 0x04) != 0;
    }

    public void SetHidden(int index, bool value)
    {
        if (value)
        {
            this.states[index] |= 0x04;
        }
        else
        {
            this.states[index] &= unchecked((short)~0x04);
        }
    }

    /// <summary>
    /// Multi-line information, for debugging purposes
    /// </summary>
    public override string ToString()
    {
        var builder = new StringBuilder();
        // Null items are skipped. Of the flags, only the marked flag appears in the output.
        for (int im = 0; im < this.items.Length; im++)
        {
            ValueBase item = this.items[im];
            if (item != null)
            {
                builder.Append(this.model.cshk(im));
                builder.Append(StringDecoder.DecodeString(312678116));
                builder.Append(item);
                if (this.IsMarked(im))
                {
                    builder.Append(StringDecoder.DecodeString(312673365));
                }

                builder.Append(StringDecoder.DecodeString(312678141));
            }
        }

        return builder.ToString();
    }
}
