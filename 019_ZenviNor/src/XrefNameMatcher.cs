/// <summary>
/// Matches a qualified name against the source id, allowing a dash-separated suffix.
/// </summary>
internal sealed class XrefNameMatcher : QualifiedTypeReference
{
    /// <summary>
    /// Joins three resource strings around the source path and the source id.
    /// </summary>
    public override string GetPattern()
    {
        return string.Concat(new string[]
        {
            ResourceStrings2.GetString(-923276259),
            GetSourcePath(),
            ResourceStrings2.GetString(-923506549),
            GetSourceId(),
            ResourceStrings2.GetString(-923506478)
        });
    }

    /// <summary>
    /// Succeeds only after HasQualifiedMatch. The resolved name must then equal the source id, or
    /// start with it followed by '-'. For id "AB", the names "AB" and "AB-2" match, while "ABC" and
    /// "A" do not.
    /// </summary>
    public override bool Matches(IDrawingDocument document, string value)
    {
        if (!HasQualifiedMatch(document))
        {
            return false;
        }

        string name = ResolveQualifiedName(document);
        if (name.Length < GetSourceId().Length)
        {
            return false;
        }

        if (name.Length == GetSourceId().Length)
        {
            return name.Equals(GetSourceId());
        }

        if (name.IndexOf(GetSourceId()) != 0)
        {
            return false;
        }

        // This index exists because the name is longer than the id here.
        return name[GetSourceId().Length] == '-';
    }
}
