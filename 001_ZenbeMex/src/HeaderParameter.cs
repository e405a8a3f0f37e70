/// <summary>
/// Immutable pair: First returns the tag and Second returns the data, exactly as passed in,
/// including null.
/// </summary>
internal sealed class HeaderParameter
{
    private readonly string tag;

    private readonly string data;

    internal HeaderParameter(string tag, string data)
    {
        this.tag = tag;
        this.data = data;
    }

    internal string First()
    {
        return tag;
    }

    internal string Second()
    {
        return data;
    }
}
