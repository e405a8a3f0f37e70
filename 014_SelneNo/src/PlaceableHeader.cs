/// <summary>
/// Placeable header values.
/// </summary>
internal sealed class PlaceableHeader
{
    /// <summary>
    /// The handle
    /// </summary>
    private ushort handle;

    /// <summary>
    /// The left value
    /// </summary>
    private uint left;

    /// <summary>
    /// The inch value
    /// </summary>
    private ushort inch;

    /// <summary>
    /// The reserved value
    /// </summary>
    private ushort reserved;

    /// <summary>
    /// The checksum
    /// </summary>
    private uint checksum;

    /// <summary>
    /// Gets the handle.
    /// </summary>
    public ushort GetHandle()
    {
        // This class holds values only, and no setter checks or adjusts anything.
        return this.handle;
    }

    /// <summary>
    /// Sets the handle.
    /// </summary>
    public void SetHandle(ushort value)
    {
        this.handle = value;
    }

    /// <summary>
    /// Gets the left value.
    /// </summary>
    public uint GetLeft()
    {
        return this.left;
    }

    /// <summary>
    /// Sets the left value.
    /// </summary>
    public void SetLeft(uint value)
    {
        // Left is held as an unsigned 32-bit value, while handle, inch and reserved are 16-bit.
        this.left = value;
    }

    /// <summary>
    /// Gets the inch value.
    /// </summary>
    public ushort GetInch()
    {
        return this.inch;
    }

    /// <summary>
    /// Sets the inch value.
    /// </summary>
    public void SetInch(ushort value)
    {
        this.inch = value;
    }

    /// <summary>
    /// Gets the reserved value.
    /// </summary>
    public ushort GetReserved()
    {
        return this.reserved;
    }

    /// <summary>
    /// Sets the reserved value.
    /// </summary>
    public void SetReserved(ushort value)
    {
        // The reserved value is stored as given, with no check that it is zero.
        this.reserved = value;
    }

    /// <summary>
    /// Gets the checksum.
    /// </summary>
    public uint GetChecksum()
    {
        return this.checksum;
    }

    /// <summary>
    /// Sets the checksum.
    /// </summary>
    public void SetChecksum(uint value)
    {
        // The checksum is stored as given. Nothing in this class computes it from the other fields
        // or checks it against them.
        this.checksum = value;
    }
}
