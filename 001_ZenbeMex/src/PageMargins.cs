#pragma warning disable 1591
using System;
using System.IO;

internal sealed class PageMargins
{
    /// <summary>Size of this <see cref="PageMargins"/> object.</summary>
    public static readonly int StructSize = 12;

    public short Color;
    public short Size;
    public short End;
    public short StartColor;
    public short Underline;
    public short Offset;

    /// <summary>
    /// Constructor for <see cref="PageMargins"/> objects.
    /// </summary>
    public PageMargins(short color, short size, short end, short startColor, short underline, short offset)
    {
        Color = color;

        Size = size;

        End = end;

        StartColor = startColor;

        Underline = underline;

        Offset = offset;
    }

    #region Public Methods

    /// <summary>
    /// Write the structure to a stream.
    /// </summary>
    /// <params name="stream">Stream object.</params>
    public void WriteTo(Stream stream)
    {
        new BinaryWriter(stream).Write(this.Color);

        new BinaryWriter(stream).Write(this.Size);

        new BinaryWriter(stream).Write(this.End);

        new BinaryWriter(stream).Write(this.StartColor);

        new BinaryWriter(stream).Write(this.Underline);

        new BinaryWriter(stream).Write(this.Offset);
    }


    /// <returns>
    /// String containing structure information.
    /// </returns>
    public override string ToString()
    {
        return (Convert.ToString(this.Color) + StringTable2.Lookup(-2076934812)
            + Convert.ToString(this.Size) +
            StringTable2.Lookup(-2076934812) +
            Convert.ToString(this.End) +
            StringTable2.Lookup(-2076895500) +
            Convert.ToString(this.StartColor) +
            StringTable2.Lookup(-2076895508) +
            Convert.ToString(this.Underline) +
            StringTable2.Lookup(-2076895508) + Convert.ToString(this.Offset));
    }
    #endregion

}
