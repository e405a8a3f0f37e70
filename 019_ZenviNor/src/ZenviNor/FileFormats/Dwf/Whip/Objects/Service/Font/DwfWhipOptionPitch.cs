/*
 * Reads a font pitch option into one byte. Binary tokens give the byte raw. Extended ASCII tokens
 * give text that either names one of three values (0, 1 or 2) or is a decimal number from 0 to
 * 255.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionPitch : DwfWhipObject
{
    private byte pitch;

    public byte Value
    {
        get
        {
            return pitch;
        }
    }

    private void SetValue(byte newValue)
    {
        pitch = newValue;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(1);
            SetValue(bytes[0]);
        }
        else
        {
            string text = dataReader.ReadString(80, false);
            // Names are tested in order with exact string comparison; the first match sets the
            // byte.
            if (text == ResourceStrings2.GetString(-923329222))
            {
                SetValue(0);
            }
            else if (text == ResourceStrings2.GetString(-923362927))
            {
                SetValue(1);
            }
            else if (text == ResourceStrings2.GetString(-923362971))
            {
                SetValue(2);
            }
            else
            {
                // Any other text must parse as an integer in range. Both "-1" and "x" raise the
                // same resource-message exception through the catch.
                try
                {
                    int number = System.Convert.ToInt32(text);
                    if (number < 0 || number > 255)
                    {
                        throw new System.Exception(ResourceStrings2.GetString(-923367626));
                    }

                    SetValue((byte)number);
                }
                catch
                {
                    throw new System.Exception(ResourceStrings2.GetString(-923367626));
                }
            }

            // Called only on the extended ASCII path.
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }
}
