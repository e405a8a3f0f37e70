/// <summary>
/// Holds a required string, normalized once through UriPathHelper.NormalizeUri at construction, and
/// writes it out as a single entry.
/// </summary>
internal sealed class NamedStringValue : XmlElementWriter {
    private readonly string value;
    internal NamedStringValue(string value) {
        if (value == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2076965445));
        }
        this.value = Normalize(value);
    }
    internal override string GetTitle() {
        return StringTable2.Lookup(-2076965456);
    }
    /// <summary>
    /// The entry key is the same looked-up string that GetTitle returns, so the key and the title
    /// stay equal.
    /// </summary>
    internal override void WriteBody(IBinaryWriter writer) {
        writer.WriteEntry(StringTable2.Lookup(-2076965456), value);
    }
    internal static string Normalize(string value) {
        return UriPathHelper.NormalizeUri(value);
    }
}
