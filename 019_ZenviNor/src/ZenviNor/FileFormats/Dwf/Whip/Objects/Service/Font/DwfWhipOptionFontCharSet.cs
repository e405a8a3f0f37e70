/*
 * Reads a font character-set option from a WHIP stream into a single byte exposed through Value.
 * Binary tokens carry the byte directly. Extended ASCII tokens carry text that is either matched
 * against a fixed list of names looked up from the resource table, each mapped to one byte, or
 * parsed as a decimal number. The object is marked materialized once a value has been read.
 */
namespace ZenviNor.FileFormats.Dwf.Whip.Objects.Service.Font;

[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class DwfWhipOptionFontCharSet : DwfWhipObject
{
    /// <summary>
    /// Holds the decoded byte, which stays 0 until ReadFrom sets it; nothing outside the class can
    /// change it.
    /// </summary>
    private byte charSet;

    public byte Value
    {
        get
        {
            return charSet;
        }
    }

    private void SetValue(byte newValue)
    {
        charSet = newValue;
    }

    internal override void ReadFrom(WhipReader reader, IWhipDataReader dataReader)
    {
        // Base reading runs before the payload read below, so any bytes it consumes come first in
        // the stream.
        base.ReadFrom(reader, dataReader);
        // Any token kind other than extended ASCII is treated as binary. Exactly one raw byte
        // becomes the value, and no range check is needed because a byte already spans 0 to 255.
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = dataReader.ReadBytes(1);
            SetValue(bytes[0]);
        }
        else
        {
            // Text is read with a limit of 80 and compared in order against the names. The first
            // equal name wins, and the comparison is exact and case-sensitive, as string == is.
            string text = dataReader.ReadString(80, false);
            if (text == ResourceStrings2.GetString(-923363087))
            {
                SetValue(0);
            }
            else if (text == ResourceStrings2.GetString(-923363130))
            {
                SetValue(1);
            }
            else if (text == ResourceStrings2.GetString(-923363128))
            {
                SetValue(2);
            }
            else if (text == ResourceStrings2.GetString(-923363109))
            {
                SetValue(77);
            }
            else if (text == ResourceStrings2.GetString(-923363167))
            {
                SetValue(87);
            }
            else if (text == ResourceStrings2.GetString(-923363149))
            {
                SetValue(128);
            }
            else if (text == ResourceStrings2.GetString(-923363196))
            {
                SetValue(129);
            }
            else if (text == ResourceStrings2.GetString(-923363178))
            {
                SetValue(130);
            }
            else if (text == ResourceStrings2.GetString(-923363174))
            {
                SetValue(134);
            }
            else if (text == ResourceStrings2.GetString(-923363219))
            {
                SetValue(136);
            }
            else if (text == ResourceStrings2.GetString(-923363205))
            {
                SetValue(161);
            }
            else if (text == ResourceStrings2.GetString(-923363249))
            {
                SetValue(162);
            }
            else if (text == ResourceStrings2.GetString(-923363247))
            {
                SetValue(163);
            }
            else if (text == ResourceStrings2.GetString(-923363296))
            {
                SetValue(177);
            }
            else if (text == ResourceStrings2.GetString(-923363277))
            {
                SetValue(178);
            }
            else if (text == ResourceStrings2.GetString(-923363322))
            {
                SetValue(186);
            }
            else if (text == ResourceStrings2.GetString(-923363319))
            {
                SetValue(204);
            }
            else if (text == ResourceStrings2.GetString(-923363301))
            {
                SetValue(222);
            }
            else if (text == ResourceStrings2.GetString(-923362848))
            {
                SetValue(238);
            }
            else if (text == ResourceStrings2.GetString(-923362817))
            {
                SetValue(255);
            }
            else
            {
                // Text that matches no name must be a decimal integer from 0 to 255. For example,
                // "300" fails the range test and "abc" fails Convert.ToInt32. Both end as the same
                // resource-message exception, because the catch rethrows every failure, the range
                // one included, with that message.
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

            // Runs only on the extended ASCII path, after the value has been set.
            reader.WriteTo(dataReader);
        }

        // Reached on both paths; if any exception is thrown above, this line is skipped.
        IsMaterialized = true;
    }
}
