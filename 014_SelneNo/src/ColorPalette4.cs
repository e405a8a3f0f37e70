using System;

/// <summary>
/// Represents a block of four 10-byte color entries after a 4-byte header.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ColorPalette4 : BinaryRecordBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPalette4"/> class.
    /// </summary>
    [DefaultConstructor]
    public ColorPalette4()
    {
        this.Payload = new byte[44];
        // Set default color
        this.SetColor(0, new byte[] { 0, 0x64, 0, 0, 0, 0, 0, 0, 0, 0 });
        // Set default color
        this.SetColor(1, new byte[] { 0, 0, 0, 0x64, 0, 0, 0, 0, 0, 0 });
        // Set default color
        this.SetColor(2, new byte[] { 0, 0, 0, 0, 0, 0x64, 0, 0, 0, 0 });
        // Set default color
        this.SetColor(3, new byte[] { 0, 0, 0, 0, 0, 0, 0, 0x64, 0, 0 });
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorPalette4"/> class.
    /// </summary>
    /// <param name="packetData">The packet data.</param>
    public ColorPalette4(byte[] packetData)
    {
        this.Payload = packetData;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Gets the type of the block.
    /// </summary>
    /// <value>The type of the block.</value>
    public override int GetVersion()
    {
        return 1835628658;
    }

    /// <summary>
    /// Gets the size of block.
    /// </summary>
    /// <value>The size of block.</value>
    public override int GetFlags()
    {
        int length = 0;
        if (this.Payload != null)
        {
            length += this.Payload.Length;
        }

        return length;
    }

    /// <summary>
    /// Gets the padding.
    /// </summary>
    /// <value>The padding.</value>
    public override int GetReserved()
    {
        return 4;
    }
    #endregion

    #region Public Methods

    public short Width()
    {
        return BigEndianConverter.ReadBigEndianInt16(this.Payload, 0);
    }

    public void SetWidth(short value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(value).CopyTo(this.Payload, 0);
    }

    public bool IsEnabled()
    {
        return Convert.ToBoolean(BigEndianConverter.ReadBigEndianInt16(this.Payload, 2));
    }

    public void SetIsEnabled(bool value)
    {
        BigEndianConverter.GetBytesBigEndianInt16(Convert.ToInt16(value)).CopyTo(this.Payload, 2);
    }

    /// <summary>
    /// Returns the color object bytes.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Array of bytes.</returns>
    public byte[] GetColor(int index)
    {
        ValidateIndex(index);
        byte[] buffer = new byte[10];
        Array.Copy(this.Payload, 4 + (10 * index), buffer, 0, 10);
        return buffer;
    }

    /// <summary>
    /// Sets the color object bytes.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="buffer">The buffer.</param>
    public void SetColor(int index, byte[] buffer)
    {
        ValidateIndex(index);
        Array.Copy(buffer, 0, this.Payload, 4 + (10 * index), 10);
    }

    /// <summary>
    /// Validates the index.
    /// </summary>
    /// <param name="index">The index.</param>
    private static void ValidateIndex(int index)
    {
        if (index > 3)
        {
            throw new PsdFormatException2(StringTable.GetString(1522733361));
        }
    }
    #endregion
}
