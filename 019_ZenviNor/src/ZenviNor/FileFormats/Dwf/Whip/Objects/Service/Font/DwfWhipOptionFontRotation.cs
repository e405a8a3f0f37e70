/*
 * Reads a font rotation as an int. Binary tokens give two bytes decoded by
 * ByteConverter3.ReadVariableInt; extended ASCII tokens give a number through ReadId.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontRotation : DwfWhipObject
{
    private int rotation;

    public int Value
    {
        get
        {
            return rotation;
        }
    }

    private void SetValue(int newValue)
    {
        rotation = newValue;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            // The binary form reads two bytes here, unlike the four bytes read for the flags and
            // height options.
            byte[] bytes = dataReader.ReadBytes(2);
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
