using System;

/// <summary>
/// Edge modifiers for a shape. Flags bits 0–3 (0x01–0x08) select fixed deltas and bits 4–7
/// (0x10–0x80) select adjustment tables, as applied by ValueHelpers.ApplyRecordFlags.
/// </summary>
internal sealed class ShapeModifierRecord : BinaryRecord
{
    /// <summary>
    /// Defines which values are present.
    /// </summary>
    private ushort flags;

    /// <summary>
    /// The record type.
    /// </summary>
    private long recordType;

    /// <summary>
    /// Indicates whether some or all of the attributes in this instance have been modified and relevant.
    /// </summary>
    private bool changed;

    /// <summary>
    /// The left delta, used when flag bit 0 is set.
    /// </summary>
    private ushort left;
    
    /// <summary>
    /// The top delta, used when flag bit 1 is set.
    /// </summary>
    private ushort top;
    
    /// <summary>
    /// The right delta, used when flag bit 2 is set.
    /// </summary>
    private ushort right;

    /// <summary>
    /// The bottom delta, used when flag bit 3 is set.
    /// </summary>
    private ushort bottom;

    /// <summary>
    /// The left adjustment table, used when flag bit 4 is set.
    /// </summary>
    private PackedIndexTable leftAdjust;

    /// <summary>
    /// The top adjustment table, used when flag bit 5 is set.
    /// </summary>
    private PackedIndexTable topAdjust;

    /// <summary>
    /// The right adjustment table, used when flag bit 6 is set.
    /// </summary>
    private PackedIndexTable rightAdjust;

    /// <summary>
    /// The bottom adjustment table, used when flag bit 7 is set.
    /// </summary>
    private PackedIndexTable bottomAdjust;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeModifierRecord"/> class.
    /// </summary>
    /// <param name="flags">Defines which values are present.</param>
    /// <param name="recordSize">Size of the record in bytes.</param>
    /// <param name="logType">The record type.</param>
    /// <param name="changed">Indicates whether some or all of the attributes in this instance have been modified and relevant.</param>
    internal ShapeModifierRecord(ushort flags, long recordSize, long logType, bool changed) : base(recordSize)
    {
        // A record with no flag bits carries no values, so zero flags are rejected.
        if (flags == 0)
            throw new ArgumentException(StringDecoder.DecodeString(312507169));

        // recordSize goes to the base, while logType is kept as the record type.
        this.flags = flags;
        this.recordType = logType;
        this.changed = changed;
    }

    /// <summary>
    /// Gets the left delta.
    /// </summary>
    public ushort GetLeft()
    {
        // The deltas are unsigned, so adding one can only grow an edge value.
        return this.left;
    }

    /// <summary>
    /// Gets the top delta.
    /// </summary>
    public ushort GetTop()
    {
        return this.top;
    }

    /// <summary>
    /// Gets the right delta.
    /// </summary>
    public ushort GetRight()
    {
        return this.right;
    }

    /// <summary>
    /// Gets the bottom delta.
    /// </summary>
    public ushort GetBottom()
    {
        return this.bottom;
    }

    /// <summary>
    /// Gets the left adjustment table.
    /// </summary>
    public PackedIndexTable GetLeftAdjust()
    {
        return this.leftAdjust;
    }

    /// <summary>
    /// Gets the top adjustment table.
    /// </summary>
    public PackedIndexTable GetTopAdjust()
    {
        return this.topAdjust;
    }

    /// <summary>
    /// Gets the right adjustment table.
    /// </summary>
    public PackedIndexTable GetRightAdjust()
    {
        return this.rightAdjust;
    }

    /// <summary>
    /// Gets the bottom adjustment table.
    /// </summary>
    public PackedIndexTable GetBottomAdjust()
    {
        return this.bottomAdjust;
    }
    
    /// <summary>
    /// Gets the flags defining which values are present.
    /// </summary>
    public ushort GetFlags()
    {
        // ApplyRecordFlags tests only the low eight bits.
        return this.flags;
    }
}
