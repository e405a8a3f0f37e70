/// <summary>
/// Reads a one-digit alignment code and applies it to a document body. IndexOf takes the third
/// character of its text as Number, marks the node enabled and always returns 0; text of two
/// characters or fewer changes nothing, and a non-digit there throws. Accept maps 0, 1 and 2 to
/// bottom, middle and top alignment and ignores other numbers.
/// </summary>
internal sealed class CounterNode : NumericFormatBase
{
    internal int Number;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922801041);
    }

    public int GetNumber()
    {
        return this.Number;
    }

    public void SetNumber(int value)
    {
        this.Number = value;
    }

    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            char digit = text[2];
            this.Number = int.Parse(digit.ToString());
            this.IsEnabled = true;
        }
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        if (this.Number == 0)
        {
            state.GetBody().SetBottomAlignment();
        }
        else if (this.Number == 1)
        {
            state.GetBody().SetMiddleAlignment();
        }
        else if (this.Number == 2)
        {
            state.GetBody().SetTopAlignment();
        }
    }

    public override string ToString()
    {
        if (this.IsEnabled)
        {
            return ResourceStrings2.GetString(-922801041) + this.Number.ToString() + ResourceStrings2.GetString(-923309886);
        }
        return ResourceStrings2.GetString(-922801034);
    }
}
