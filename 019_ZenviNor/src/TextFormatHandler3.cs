/// <summary>
/// Resolves a name to a new PointListParser when that parser's IsValidName accepts it; otherwise
/// outputs null and returns false.
/// </summary>
internal sealed class TextFormatHandler3 : AttributeResolver
{
    internal override string GetAttributeName()
    {
        return ResourceStrings2.GetString(-923395298);
    }

    internal override bool TryResolve(string a, out NameValidator b)
    {
        b = null;
        PointListParser parser = new PointListParser();
        if (parser.IsValidName(a))
        {
            b = parser;
            return true;
        }
        return false;
    }
}
