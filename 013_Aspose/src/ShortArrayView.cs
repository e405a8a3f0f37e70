/// <summary>
/// Represents a window like an array. Converts bytes into an array of shorts.
/// </summary>
internal sealed class ShortArrayView : ByteBuffer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ShortArrayView"/> class.
    /// </summary>
    /// <param name="length">The length of the window.</param>
    public ShortArrayView(int length) : base(length)
    {
    }

    /// <summary>
    /// Gets or sets the <see cref="System.Int32"/> at the specified index.
    /// </summary>
    public override int this[int number]
    {
        get
        {
            // Element n covers bytes 2n and 2n+1 in little-endian order, with the low byte first.
            int index = number * 2;
            // For example, bytes 0x34, 0x12 read as 0x1234.
            return base[index + 1] << 8 | base[index];
        }
        set
        {
            int index = number * 2;
            // Only the low 16 bits of the value are kept. The base indexer stores value and value
            // >> 8 as given.
            base[index] = value;
            base[index + 1] = value >> 8;
        }
    }
}
