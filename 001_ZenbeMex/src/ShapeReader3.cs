/*
 * Builds a shape record from a JsonReader by reading property names one at a time and routing each
 * to an integer read, a Fill parse or an Outline2 parse. Each result is stored through a private
 * setter, so only Read can fill the object; callers see the values through the internal getters.
 * Parsing stops when the reader yields a null name, or at the first name that matches none of the
 * five keys.
 */
#pragma warning disable 1591
internal sealed class ShapeReader3
{
    private int firstValue;
    private int secondValue;
    private int thirdValue;
    private Outline2 outline;
    private Fill fill;

    public ShapeReader3()
    {
    }

    internal static ShapeReader3 Read(JsonReader reader)
    {
        ShapeReader3 result = new ShapeReader3();
        // A null name ends the loop, so input with no names returns an instance with zero integers
        // and null Fill and Outline2.
        for (string text = reader.ReadString(); text != null; text = reader.ReadString())
        {
            // The string == operator compares by value, so each key read is matched by its text
            // against an entry fetched from StringTable.
            if (text == StringTable.Get(1247164981))
            {
                // A repeated key overwrites the earlier value, since each branch only calls its
                // setter.
                result.SetFirstValue(reader.ReadInt());
            }
            else
            {
                if (text == StringTable.Get(1247164957))
                {
                    result.SetSecondValue(reader.ReadInt());
                }
                else
                {
                    if (text == StringTable.Get(1247164929))
                    {
                        result.SetThirdValue(reader.ReadInt());
                    }
                    else
                    {
                        if (text == StringTable.Get(1247164918))
                        {
                            result.SetFill(Fill.Read(reader));
                        }
                        else
                        {
                            if (text == StringTable.Get(1247164882))
                            {
                                result.SetOutline(Outline2.Read(reader));
                            }
                            else
                            {
                                // An unknown key is not skipped: the reader is reset with
                                // ResetToValueStart and the partly filled result is returned,
                                // leaving later keys unread by this method.
                                reader.ResetToValueStart();
                                return result;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    internal int GetFirstValue()
    {
        return this.firstValue;
    }

    private void SetFirstValue(int value)
    {
        this.firstValue = value;
    }

    internal int GetSecondValue()
    {
        return this.secondValue;
    }

    private void SetSecondValue(int value)
    {
        this.secondValue = value;
    }

    internal int GetThirdValue()
    {
        return this.thirdValue;
    }

    private void SetThirdValue(int value)
    {
        this.thirdValue = value;
    }

    internal Outline2 GetOutline()
    {
        return this.outline;
    }

    private void SetOutline(Outline2 value)
    {
        this.outline = value;
    }

    internal Fill GetFill()
    {
        return this.fill;
    }

    private void SetFill(Fill value)
    {
        this.fill = value;
    }
}
