/// <summary>
/// Returns true only when the document has a value under a resource-string key and that value
/// equals the key itself, compared ordinally and ignoring case.
/// </summary>
internal sealed class CaseInsensitiveMatcher : NamedObject {
    public override bool Matches(IDrawingDocument document, string value) {
        if (!document.Contains(ResourceStrings2.GetString(-923506471))) {
            return false;
        }

        return ResourceStrings2.GetString(-923506471).Equals(document.GetValue(ResourceStrings2.GetString(-923506471)), System.StringComparison.OrdinalIgnoreCase);
    }
}
