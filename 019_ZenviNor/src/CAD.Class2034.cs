/// <summary>
/// Builds a relationship URI pattern from the source path and id. It matches a cell only if the
/// cell's qualified name resolves to a non-empty string that starts with a non-empty source id.
/// </summary>
internal sealed class PrefixedNameMatcher : QualifiedTypeReference {
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPattern() {
        return "https://schemas.openxmlformats.org/officeDocument/2006/relationships/" + GetSourcePath() + "/" + GetSourceId() + ResourceStrings2.GetString(-923506478);
    }

    public override bool Matches(IDrawingDocument cell, string originalPart) {
        if (!HasQualifiedMatch(cell)) {
            return false;
        }

        if (string.IsNullOrEmpty(GetSourceId())) {
            return false;
        }

        string v = ResolveQualifiedName(cell);
        if (v.Length == 0) {
            return false;
        }

        return v.StartsWith(GetSourceId());
    }
}
