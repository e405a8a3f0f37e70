/*
 * Record of type 4 holding a name, a header, a trailer and item arrays. Flags bit 0 marks
 * compression and bit 1 marks encryption: Flags 3 sets both properties, and Flags 2 sets only
 * IsEncrypted.
 */
using System;

/// <summary>
/// Record entry.
/// </summary>
internal sealed class RecordEntry : RecordBase
{
    private byte _flags;

    public byte Flags
    {
        get { return _flags; }
        set { _flags = value; }
    }

    public bool IsCompressed
    {
        get
        {
            return (Flags & 1) != 0;
        }
    }

    public bool IsEncrypted
    {
        get
        {
            return (Flags & 2) != 0;
        }
    }

    public StateHolder Header { get; set; }
    public string Name { get; set; }
    public StateHolder[] Items { get; set; }
    public StateHolder[] ExtraItems { get; set; }
    public StateHolder Trailer { get; set; }

    #region Abstract members

    public override byte RecordType
    {
        get
        {
            return 4;
        }
    }

    #endregion
}
