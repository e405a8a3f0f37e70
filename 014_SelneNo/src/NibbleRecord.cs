/*
 * Holds a set of layout and style values for one record, with two pairs of 4-bit fields packed
 * into single values. The first pair is packedPair, read through LowNibble and HighNibble. The
 * second is the public Nibbles byte, read through NibblesLow and NibblesHigh, and NibbleCode is
 * another name for the low nibble of Nibbles. The other fields are stored as given, and CreateSet
 * builds a fixed group of three records from two input values.
 */
using System;

internal sealed class NibbleRecord
{
    #region Fields
    public int Code;
    public byte Nibbles;

    private int packedPair;
    private int widthValue;
    private byte colorIndex;
    private int startOffset;
    private int endOffset;
    private int lengthValue;
    private int spacing;
    private int depth;
    private byte styleCode;
    private int marginLeft;
    private int marginRight;
    private int marginTop;
    private IBufferFilter parentLink;
    #endregion

    #region Constructors
    public NibbleRecord()
    {
    }

    /// <summary>
    /// Nibbles and packedPair both start at zero, so each high nibble is set before its low nibble
    /// here, and the low setter keeps the high half through its 240 mask. Example: nibblesHigh 3
    /// and nibblesLow 4 give Nibbles 0x34 (52).
    /// </summary>
    public NibbleRecord(byte colorIndex, byte nibblesHigh, byte nibblesLow, byte styleCode, byte highNibble, byte lowNibble)
    {
        this.SetColorIndex(colorIndex);
        this.SetNibblesHigh(nibblesHigh);
        this.SetNibblesLow(nibblesLow);
        this.SetStyleCode(styleCode);
        this.SetHighNibble(highNibble);
        this.SetLowNibble(lowNibble);
    }
    #endregion

    #region Accessors

    public byte LowNibble()
    {
        // Masks the lowest four bits. For example, a packedPair of 0x5A (90) gives 10 here, and
        // HighNibble gives 5.
        return (byte)(PackedPair() & 15);
    }

    public void SetLowNibble(byte value)
    {
        // Keeps the upper four bits of the current value and ORs in the new one; the byte cast
        // limits the stored result to 0-255.
        SetPackedPair((byte)((PackedPair() & 240) | value));
    }

    public byte HighNibble()
    {
        return (byte)(PackedPair() >> 4);
    }

    public void SetHighNibble(byte value)
    {
        SetPackedPair((byte)(PackedPair() | value << 4));
    }

    public int PackedPair()
    {
        return this.packedPair;
    }

    public void SetPackedPair(int value)
    {
        this.packedPair = value;
    }

    public byte NibblesHigh()
    {
        return (byte)(this.Nibbles >> 4);
    }

    public void SetNibblesHigh(byte value)
    {
        this.Nibbles = (byte)(this.Nibbles | value << 4);
    }

    public int WidthValue()
    {
        return this.widthValue;
    }

    public void SetWidthValue(int value)
    {
        this.widthValue = value;
    }

    public byte ColorIndex()
    {
        return this.colorIndex;
    }

    public void SetColorIndex(byte value)
    {
        this.colorIndex = value;
    }

    public int StartOffset()
    {
        return this.startOffset;
    }

    public void SetStartOffset(int value)
    {
        this.startOffset = value;
    }

    public int EndOffset()
    {
        return this.endOffset;
    }

    public void SetEndOffset(int value)
    {
        this.endOffset = value;
    }

    public int LengthValue()
    {
        return this.lengthValue;
    }

    public void SetLengthValue(int value)
    {
        this.lengthValue = value;
    }

    public int Spacing()
    {
        return this.spacing;
    }

    public void SetSpacing(int value)
    {
        this.spacing = value;
    }

    public byte NibbleCode()
    {
        return NibblesLow();
    }

    public void SetNibbleCode(byte value)
    {
        SetNibblesLow(value);
    }

    public int Depth()
    {
        return this.depth;
    }

    public void SetDepth(int value)
    {
        this.depth = value;
    }

    public byte StyleCode()
    {
        return this.styleCode;
    }

    public void SetStyleCode(byte value)
    {
        this.styleCode = value;
    }

    public byte NibblesLow()
    {
        return (byte)(this.Nibbles & 15);
    }

    public void SetNibblesLow(byte value)
    {
        this.Nibbles = (byte)((this.Nibbles & 240) | value);
    }

    public int MarginLeft()
    {
        return this.marginLeft;
    }

    public void SetMarginLeft(int value)
    {
        this.marginLeft = value;
    }

    public int MarginRight()
    {
        return this.marginRight;
    }

    public void SetMarginRight(int value)
    {
        this.marginRight = value;
    }

    public int MarginTop()
    {
        return this.marginTop;
    }

    public void SetMarginTop(int value)
    {
        this.marginTop = value;
    }

    public IBufferFilter ParentLink()
    {
        return this.parentLink;
    }

    public void SetParentLink(IBufferFilter value)
    {
        this.parentLink = value;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Builds three records from two raw values.
    /// </summary>
    /// <param name="inputData">The input data.</param>
    /// <returns>Returns an array of NibbleRecord objects.</returns>
    public static NibbleRecord[] CreateSet(ushort[] inputData)
    {
        // Exactly two values are required. Any other count raises ArgumentException, and a null
        // array fails on Length.
        if (inputData.Length != 2)
        {
            throw new ArgumentException(StringTable.GetString(1522709581));
        }
        // The casts keep only the low byte of each value; for example, 0x0123 becomes 0x23 (35).
        byte byte1 = (byte)inputData[0];
        byte byte2 = (byte)inputData[1];

        // Only the first record takes the input bytes, as its two Nibbles halves. The second and
        // third records use fixed values, with color indexes 2 and 3 and high nibbles 1 and 2.
        var result = new NibbleRecord[3]
        {
            new NibbleRecord(1, byte1, byte2, 0, 0, 0),
            new NibbleRecord(2, 1, 1, 0, 1, 0),
            new NibbleRecord(3, 1, 1, 0, 2, 0)
        };

        return result;
    }
    #endregion
}
