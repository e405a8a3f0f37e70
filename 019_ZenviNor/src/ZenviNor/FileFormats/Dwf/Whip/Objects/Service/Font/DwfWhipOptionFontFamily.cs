/*
 * Reads a font-family option into one byte. Binary tokens supply a raw byte. Extended ASCII tokens
 * supply text that either matches one of six resource-looked-up names, mapped to 80, 0, 48, 16, 64
 * or 32, or is parsed as a decimal number from 0 to 255; any other text throws.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontFamily : DwfWhipObject
{
    private byte family;

    public byte Value
    {
        get
        {
            return family;
        }
    }

    private void SetValue(byte newValue)
    {
        family = newValue;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        base.ReadFrom(reader, dataReader);
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(1);
            SetValue(bytes[0]);
        }
        else
        {
            // Names are checked in order with exact comparison. The mapped bytes are not in sorted
            // order, so each new name needs its own branch with its own byte.
            string text = dataReader.ReadString(80, false);
            if (text == ResourceStrings2.GetString(-923362875))
            {
                SetValue(80);
            }
            else if (text == ResourceStrings2.GetString(-923330703))
            {
                SetValue(0);
            }
            else if (text == ResourceStrings2.GetString(-923362860))
            {
                SetValue(48);
            }
            else if (text == ResourceStrings2.GetString(-923362905))
            {
                SetValue(16);
            }
            else if (text == ResourceStrings2.GetString(-923362901))
            {
                SetValue(64);
            }
            else if (text == ResourceStrings2.GetString(-923362882))
            {
                SetValue(32);
            }
            else
            {
                // Out-of-range numbers such as "256" and non-numeric text both surface as the same
                // exception, because the catch replaces whatever was thrown.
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

            // Called only after an extended ASCII value has been read.
            reader.WriteTo(dataReader);
        }

        IsMaterialized = true;
    }
}
