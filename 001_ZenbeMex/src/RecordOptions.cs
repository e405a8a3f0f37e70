/// <summary>
/// Reads up to four keyed fields from a JsonReader, two integers and two strings, with int.MinValue
/// or null marking a field as unset. Parse reads keys until the reader returns null. It stops
/// early, calling Rewind and then returning, when it meets an unknown key or a key whose field is
/// already set. IsEmpty reports whether no field was filled.
/// </summary>
internal sealed class RecordOptions
{
    string firstText;
    string secondText;
    /// <summary>
    /// An integer read as int.MinValue cannot be told apart from unset, so both IsEmpty and the
    /// repeat check treat it as absent.
    /// </summary>
    int firstValue = -2147483648;
    int secondValue = -2147483648;

    public RecordOptions()
    {
    }

    internal static RecordOptions Parse(JsonReader reader)
    {
        RecordOptions result = new RecordOptions();

        string key = reader.ReadString();
        while (key != null)
        {
            if (key == StringTable2.Lookup(-2076743511))
            {
                result.firstValue = reader.ReadIntField();
            }
            else
            if (key == StringTable2.Lookup(-2076743464))
            {
                result.secondValue = reader.ReadIntField();
            }
            else
            if (key == StringTable2.Lookup(-2076743479))
            {
                result.SetFirstText(reader.ReadStringField());
            }
            else
            if (key == StringTable2.Lookup(-2076743481))
            {
                result.SetSecondText(reader.ReadStringField());
            }
            else
            {
                reader.Rewind();
                return result;
            }

            key = reader.ReadString();
            // A repeated key for a field that is already filled ends this result. If the same
            // integer key appears twice in a row, Parse rewinds before the second value and
            // returns holding only the first.
            if (result.HasValue(key))
            {
                reader.Rewind();
                return result;
            }
        }
        return result;
    }

    internal bool IsEmpty()
    {
        return (firstValue == int.MinValue && secondValue == int.MinValue && GetFirstText() == null && GetSecondText() == null);
    }

    bool HasValue(string key)
    {
        if (key == StringTable2.Lookup(-2076743511))
            return firstValue != int.MinValue;
        if (key == StringTable2.Lookup(-2076743464))
            return secondValue != int.MinValue;
        if (key == StringTable2.Lookup(-2076743479))
            return GetFirstText() != null;
        if (key == StringTable2.Lookup(-2076743481))
            return GetSecondText() != null;
        return false;
    }

    internal int GetFirstValue()
    {
        return firstValue;
    }

    internal int GetSecondValue()
    {
        return secondValue;
    }

    internal string GetFirstText()
    {
        return firstText;
    }

    void SetFirstText(string value)
    {
        firstText = value;
    }

    internal string GetSecondText()
    {
        return secondText;
    }

    void SetSecondText(string value)
    {
        secondText = value;
    }
}
