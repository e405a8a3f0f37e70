/// <summary>
/// Format state of kind (grj)2 that carries a host, a path, a query and a secure flag exactly as
/// passed in; they are fixed at construction and each has one accessor.
/// </summary>
internal sealed class LinkDescriptor : FormatState
{
    private readonly string host;
    private readonly string path;
    private readonly string query;
    private readonly bool secure;

    internal LinkDescriptor(string hostValue, string pathValue, string queryValue, bool isSecure) : base((grj)2)
    {
        host = hostValue;
        path = pathValue;
        query = queryValue;
        secure = isSecure;
    }

    internal string Host()
    {
        return host;
    }

    internal string Path()
    {
        return path;
    }

    internal string Query()
    {
        return query;
    }

    internal bool Secure()
    {
        return secure;
    }
}
