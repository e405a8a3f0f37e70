using System;

/// <summary>
/// Encoder state.
/// </summary>
internal class EncoderState2
{
    /// <summary>
    /// The enabled flag.
    /// </summary>
    private bool enabled;

    /// <summary>
    /// The encoding table.
    /// </summary>
    private EncodingTable2 encodingTable;

    /// <summary>
    /// The level.
    /// </summary>
    private byte level;

    /// <summary>
    /// The state block.
    /// </summary>
    private StateBlock stateBlock;

    /// <summary>
    /// The mode.
    /// </summary>
    private byte mode;

    /// <summary>
    /// The flags.
    /// </summary>
    private byte flags;

    /// <summary>
    /// The current entry.
    /// </summary>
    private IndexPair currentEntry;

    /// <summary>
    /// The last index.
    /// </summary>
    private int lastIndex;

    /// <summary>
    /// The count.
    /// </summary>
    private int count;

    /// <summary>
    /// The extra byte.
    /// </summary>
    private byte extra;

    /// <summary>
    /// The first block of 16 bytes.
    /// </summary>
    private readonly byte[] firstBlock = new byte[16];

    /// <summary>
    /// The short block of 4 bytes.
    /// </summary>
    private readonly byte[] shortBlock = new byte[4];

    /// <summary>
    /// The 16 entries.
    /// </summary>
    private readonly IndexPair[] entries = new IndexPair[16];

    /// <summary>
    /// Initializes a new instance of the <see cref="EncoderState2"/> class.
    /// </summary>
    public EncoderState2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EncoderState2"/> class from another instance.
    /// </summary>
    /// <param name="anotherInstance">
    /// The another instance.
    /// </param>
    public EncoderState2(EncoderState2 anotherInstance)
    {
        // These setters are virtual and run inside the constructor, so a subclass override
        // executes before the subclass constructor body.
        this.Enabled(anotherInstance.Enabled());
        this.EncodingTable(anotherInstance.EncodingTable());
        this.Level(anotherInstance.Level());
        this.StateBlock(anotherInstance.StateBlock());
        this.Mode(anotherInstance.Mode());
        this.Flags(anotherInstance.Flags());
        // The byte blocks are copied into this instance's own arrays, so later writes to either
        // instance's blocks leave the other unchanged; Array.Copy throws if the source array is
        // shorter than the length given.
        Array.Copy(anotherInstance.FirstBlock(), this.firstBlock, 16);
        Array.Copy(anotherInstance.ShortBlock(), this.shortBlock, 4);

        this.CurrentEntry(anotherInstance.CurrentEntry());
        // This instance keeps its own entries array, so SetEntry on one instance does not change
        // the other's.
        Array.Copy(anotherInstance.Entries(), this.entries, 16);
        this.LastIndex(anotherInstance.LastIndex());
        // Count3 and Count2 are the getter and setter of the same count field.
        this.Count2(anotherInstance.Count3());
        this.Extra(anotherInstance.Extra());
    }

    /// <summary>
    /// Gets the enabled flag.
    /// </summary>
    public virtual bool Enabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Sets the enabled flag.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Enabled(bool value)
    {
        this.enabled = value;
    }

    /// <summary>
    /// Gets the encoding table.
    /// </summary>
    public virtual EncodingTable2 EncodingTable()
    {
        return this.encodingTable;
    }

    /// <summary>
    /// Sets the encoding table.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void EncodingTable(EncodingTable2 value)
    {
        this.encodingTable = value;
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
    public virtual byte Level()
    {
        return this.level;
    }

    /// <summary>
    /// Sets the level.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Level(byte value)
    {
        this.level = value;
    }

    /// <summary>
    /// Gets the state block.
    /// </summary>
    public virtual StateBlock StateBlock()
    {
        return this.stateBlock;
    }

    /// <summary>
    /// Sets the state block.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void StateBlock(StateBlock value)
    {
        this.stateBlock = value;
    }

    /// <summary>
    /// Gets the mode.
    /// </summary>
    public virtual byte Mode()
    {
        return this.mode;
    }

    /// <summary>
    /// Sets the mode.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Mode(byte value)
    {
        this.mode = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    public virtual byte Flags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Flags(byte value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the first block of 16 bytes.
    /// </summary>
    public virtual byte[] FirstBlock()
    {
        // Returns the live array, not a copy, so writes through it change this state.
        return this.firstBlock;
    }

    /// <summary>
    /// Gets the short block of 4 bytes.
    /// </summary>
    public virtual byte[] ShortBlock()
    {
        // Returns the live array, so writes through it change this state.
        return this.shortBlock;
    }

    /// <summary>
    /// Gets the current entry.
    /// </summary>
    public virtual IndexPair CurrentEntry()
    {
        return this.currentEntry;
    }

    /// <summary>
    /// Sets the current entry.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void CurrentEntry(IndexPair value)
    {
        this.currentEntry = value;
    }

    /// <summary>
    /// Gets the 16 entries.
    /// </summary>
    public virtual IndexPair[] Entries()
    {
        // Returns the live array, whose length is always 16.
        return this.entries;
    }

    /// <summary>
    /// Gets the last index.
    /// </summary>
    public virtual int LastIndex()
    {
        return this.lastIndex;
    }

    /// <summary>
    /// Sets the last index.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void LastIndex(int value)
    {
        this.lastIndex = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    public virtual int Count3()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Count2(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Gets the extra byte.
    /// </summary>
    public virtual byte Extra()
    {
        return this.extra;
    }

    /// <summary>
    /// Sets the extra byte.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public virtual void Extra(byte value)
    {
        this.extra = value;
    }

    /// <summary>
    /// Sets a byte of the first block.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="value">The value.</param>
    public virtual void SetFirstBlockByte(int position, byte value)
    {
        // Position must be 0 to 15; any other value throws IndexOutOfRangeException.
        this.firstBlock[position] = value;
    }

    /// <summary>
    /// Copies the short block from another instance.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void CopyShortBlock(EncoderState2 value)
    {
        // Copies contents into the existing array, so arrays already obtained from ShortBlock()
        // see the new bytes.
        Array.Copy(value.ShortBlock(), this.shortBlock, 4);
    }

    /// <summary>
    /// Writes a value into the short block.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void ResetShortBlock(int value)
    {
        // Writes at offset 0 into the same readonly array rather than replacing it.
        ByteOrderConverter2.WriteInt32BigEndian(this.shortBlock, value, 0);
    }

    /// <summary>
    /// Sets an entry.
    /// </summary>
    /// <param name="position">The position.</param>
    /// <param name="value">The value.</param>
    public virtual void SetEntry(int position, IndexPair value)
    {
        // Position must be 0 to 15; any other value throws IndexOutOfRangeException.
        this.entries[position] = value;
    }
}
