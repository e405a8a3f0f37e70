/*
 * Reads a font-flags option as an int. Binary tokens supply four bytes decoded by
 * ByteConverter3.ReadVariableInt; extended ASCII tokens supply a number through ReadId, followed
 * by reader.WriteTo.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontFlags : DwfWhipObject
{
    /// <summary>
    /// Stays 0 until ReadFrom runs, since the setter is private.
    /// </summary>
    private int flags;

    public int Value
    {
        get
        {
            return flags;
        }
    }

    private void SetValue(int newValue)
    {
        flags = newValue;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(4);
            SetValue(ByteConverter3.ReadVariableInt(bytes, false));
        }
        else
        {
            SetValue(dataReader.ReadId());
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }
}
