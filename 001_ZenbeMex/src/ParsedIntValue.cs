/// <summary>
/// Holds an integer read from a node attribute, along with set and valid flags. Parse returns the
/// shared Empty instance, which has int.MinValue and both flags false, when the text fails
/// StringHelper.IsValid or parses to zero or less. Only positive values get a new instance, and it
/// has both flags true. FromNode returns Empty outright for nodes with one particular name and
/// otherwise parses one attribute, while FromPropertyNode parses a different one. The constructor
/// forces valid to false whenever set is false.
/// </summary>
internal sealed class ParsedIntValue
{
    private ParsedIntValue(int value, bool isSet, bool isValid)
    {
        this.SetValue(value);
        this.SetIsSet(isSet);
        this.SetIsValid(this.GetIsSet() & isValid);
    }

    internal static readonly ParsedIntValue Empty = new ParsedIntValue(-2147483648, false, false);

    internal static ParsedIntValue FromNode(IStyledNode2 node)
    {
        if (node.GetName() == StringTable2.Lookup(-2076441959))
        {
            return ParsedIntValue.Empty;
        }
        return ParsedIntValue.Parse(((INode2)node).GetAttribute(StringTable2.Lookup(-2077014167)));
    }

    internal static ParsedIntValue FromPropertyNode(IStyledNode2 node)
    {
        return ParsedIntValue.Parse(((INode2)node).GetAttribute(StringTable2.Lookup(-2076847359)));
    }

    private static ParsedIntValue Parse(string text)
    {
        if (!StringHelper.IsValid(text))
        {
            return ParsedIntValue.Empty;
        }
        int parsed = NumberFormatter3.ParseInt(text);
        if (parsed <= 0)
        {
            return ParsedIntValue.Empty;
        }
        return new ParsedIntValue(parsed, true, true);
    }

    internal int GetValue()
    {
        return this.value;
    }

    private void SetValue(int newValue)
    {
        this.value = newValue;
    }

    internal bool GetIsSet()
    {
        return this.isSet;
    }

    private void SetIsSet(bool newValue)
    {
        this.isSet = newValue;
    }

    internal bool GetIsValid()
    {
        return this.isValid;
    }

    private void SetIsValid(bool newValue)
    {
        this.isValid = newValue;
    }

    private int value;

    private bool isSet;

    private bool isValid;
}
