/// <summary>
/// A code that holds a count.
/// </summary>
internal sealed class CountValue2 : NumericFormatBase
{
    private int count;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922797099);
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public override int IndexOf(string value)
    {
        // Length 3 gives zero. Otherwise the characters between the first two and the last are
        // parsed, so "ab12c" gives 12. A number containing '.' is parsed as a float and cast,
        // which drops its fraction. Input shorter than three characters makes Substring throw.
        if (value.Length == 3)
        {
            count = 0;
        }
        else
        {
            var number = value.Substring(2, value.Length - 1 - 2);
            if (number.IndexOf('.') > -1)
            {
                count = (int)float.Parse(number, (System.IFormatProvider)NumericFormatBase.DefaultFormat);
            }
            else
            {
                count = int.Parse(number);
            }
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        state.GetContext().SetPriority(count);
    }

    public override string ToString()
    {
        return string.Concat(NumericFormatBase.TextSeparator, ResourceStrings2.GetString(-922797093).Replace(ResourceStrings2.GetString(-923331296), count.ToString()));
    }
}
