/*
 * Reads leading options from a JsonReader into a data length and an optional StyleLink, stopping
 * at the first string it does not recognise.
 */
using ZenbeMex.Drawing;

internal sealed class TokenReader2
{
    private int dataLength = 0;
    private StyleLink currentItem = null;

    public TokenReader2()
    {
    }

    /// <summary>
    /// Later repeats overwrite earlier values. For the two StyleLink flags and for an unknown
    /// string, command.Rewind() runs before the reader is passed on or the loop ends.
    /// </summary>
    internal static TokenReader2 ReadFrom(JsonReader command)
    {
        var switches = new TokenReader2();

        string flag;
        while ((flag = command.ReadString()) != null)
        {
            if (flag == StringTable2.Lookup(-2076739327))
            {
                switches.SetDataLength(command.ReadIntField());
                continue;
            }

            if (flag == StringTable2.Lookup(-2076907344) || flag == StringTable2.Lookup(-2076749395))
            {
                command.Rewind();
                switches.SetCurrentItem(StyleLink.ReadFrom(command));
                continue;
            }

            command.Rewind();
            break;
        }
        return switches;
    }

    /// <summary>
    /// Without a StyleLink, returns default(DecodedValue).
    /// </summary>
    internal DecodedValue ReadValue()
    {
        return GetCurrentItem() == null ? default(DecodedValue) : GetCurrentItem().GetOutlineLevel();
    }

    internal int DataLength()
    {
        return dataLength;
    }

    private void SetDataLength(int value)
    {
        dataLength = value;
    }

    internal StyleLink GetCurrentItem()
    {
        return currentItem;
    }

    private void SetCurrentItem(StyleLink value)
    {
        currentItem = value;
    }
}
