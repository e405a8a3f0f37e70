/*
 * Reads a font width scale into a double. Binary tokens give a two-byte integer through
 * ByteConverter3.ReadVariableInt, so that path yields only whole numbers; extended ASCII tokens
 * give a number through ReadId.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontWidthScale : DwfWhipObject
{
    private double widthScale;

    public double Value
    {
        get
        {
            return widthScale;
        }
    }

    /// <summary>
    /// Internal rather than private, so code elsewhere in the assembly can set the scale without
    /// reading a stream.
    /// </summary>
    internal void SetWidthScale(double value)
    {
        widthScale = value;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(2);
            SetWidthScale(ByteConverter3.ReadVariableInt(bytes, false));
        }
        else
        {
            SetWidthScale(dataReader.ReadId());
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }
}
