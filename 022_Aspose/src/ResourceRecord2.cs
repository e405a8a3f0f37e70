internal sealed partial class ResourceRecord2 : EntryHeader
{
    /// <summary>
    /// The ten string fields start as null and are read back unchanged by the getters below; only
    /// private setters write them, so only this class, its other partial parts and its nested types
    /// can change them.
    /// </summary>
    private string key2;
    private string value2;
    private string path2;
    private string host2;
    private string port2;
    private string user2;
    private string token2;
    private string region2;
    private string endpoint2;
    private string version2;
    /// <summary>
    /// Segments returns this array itself, not a copy, so a caller that changes its elements
    /// changes this record's state.
    /// </summary>
    private FileHeaderInfo[] segments;
    /// <summary>
    /// Only forwards the three arguments to EntryHeader; no field is set here.
    /// </summary>
    internal ResourceRecord2(byte[] a, uint b, uint c) : base(a, b, c) { }

    /// <summary>
    /// One static Matcher is shared by every instance.
    /// </summary>
    private static readonly Matcher matcher = new Matcher();

    internal string Key2()
    {
        return key2;
    }

    private void SetKey2(string a)
    {
        key2 = a;
    }

    internal string Value2()
    {
        return value2;
    }

    private void SetValue2(string a)
    {
        value2 = a;
    }

    internal string Path2()
    {
        return path2;
    }

    private void SetPath2(string a)
    {
        path2 = a;
    }

    internal string Host2()
    {
        return host2;
    }

    private void SetHost2(string a)
    {
        host2 = a;
    }

    internal string Port2()
    {
        return port2;
    }

    private void SetPort2(string a)
    {
        port2 = a;
    }

    internal string User2()
    {
        return user2;
    }

    private void SetUser2(string a)
    {
        user2 = a;
    }

    internal string Token2()
    {
        return token2;
    }

    private void SetToken2(string a)
    {
        token2 = a;
    }

    internal string Region2()
    {
        return region2;
    }

    private void SetRegion2(string a)
    {
        region2 = a;
    }

    internal string Endpoint2()
    {
        return endpoint2;
    }

    private void SetEndpoint2(string a)
    {
        endpoint2 = a;
    }

    internal string Version2()
    {
        return version2;
    }

    private void SetVersion2(string a)
    {
        version2 = a;
    }

    internal FileHeaderInfo[] Segments()
    {
        return segments;
    }

    private void SetSegments(FileHeaderInfo[] a)
    {
        segments = a;
    }

    /// <summary>
    /// Passes this record to the shared matcher; being nested, Matcher can reach the private
    /// setters above.
    /// </summary>
    internal override void OnLoaded()
    {
        matcher.Apply(this);
    }

    private sealed partial class Matcher
    {
        public Matcher() { }

        /// <summary>
        /// Built once, when Matcher's static fields initialize, from a StringTable string; Compiled
        /// trades startup cost for faster matching.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex pattern =
            new System.Text.RegularExpressions.Regex(StringTable.DecodeString(2109692803),
                System.Text.RegularExpressions.RegexOptions.Compiled);
    }
}
