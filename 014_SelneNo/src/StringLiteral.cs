/// <summary>
/// Holds a string under code 22. Serialize surrounds it with two string-table strings, and
/// Deserialize always throws StatusException(15). Equality requires both the same code and the same
/// text.
/// </summary>
internal sealed class StringLiteral : ColorData
{
    private string text;

    public StringLiteral(string value)
        : base(22)
    {
        text = value;
    }

    public override string Serialize()
    {
        return StringTable.GetString(1522944541) + text + StringTable.GetString(1522931795);
    }

    public override void Deserialize(string value)
    {
        throw new StatusException(15);
    }

    public override string GetRawValue()
    {
        return text;
    }

    protected override bool EqualsCode(ValueCodeBase value)
    {
        if (!(value is StringLiteral other))
        {
            return false;
        }
        if (this == other)
        {
            return true;
        }
        return GetCode().Equals(other.GetCode()) && text.Equals(other.text);
    }
}
