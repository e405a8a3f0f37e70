/// <summary>
/// Matches a document only when HasQualifiedMatch passes, the source id is non-empty, and the
/// qualified name resolved from the document ends with that id. The value argument is ignored.
/// GetPattern joins three resource strings around the source path and the source id.
/// </summary>
internal sealed class SuffixFilter : QualifiedTypeReference
{
    public override string GetPattern()
    {
        string[] parts = new string[5];
        parts[0] = ResourceStrings2.GetString(-923276259);
        parts[1] = GetSourcePath();
        parts[2] = ResourceStrings2.GetString(-923506583);
        parts[3] = GetSourceId();
        parts[4] = ResourceStrings2.GetString(-923506478);
        return string.Concat(parts);
    }

    public override bool Matches(IDrawingDocument document, string value)
    {
        if (!HasQualifiedMatch(document))
        {
            return false;
        }
        if (string.IsNullOrEmpty(GetSourceId()))
        {
            return false;
        }
        string name = ResolveQualifiedName(document);
        if (name.Length == 0)
        {
            return false;
        }
        return name.EndsWith(GetSourceId());
    }
}
