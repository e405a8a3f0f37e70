/// <summary>
/// Holds a source name, path and optional id and uses them to test and read values in an
/// IDrawingDocument. GetPattern and Matches read the fields directly. ResolveQualifiedName and
/// HasQualifiedMatch go through the virtual getters, so subclass overrides of GetSourceName and
/// GetSourcePath change which lookup they run. Both pick one of three lookups: by path alone, by
/// the name used as given, or by a namespace looked up for the name from the owner.
/// </summary>
internal abstract class QualifiedTypeReference : DwgObjectBase, ISourceNamed, IStringMatcher
{
    private string sourceName;
    private string sourcePath;
    private string sourceId;

    protected QualifiedTypeReference(string sourceName, string sourcePath, string sourceId)
    {
        this.sourceName = sourceName;
        this.sourcePath = sourcePath;
        this.sourceId = sourceId;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetSourceName()
    {
        return this.sourceName;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetSourcePath()
    {
        return this.sourcePath;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public string GetSourceId()
    {
        return this.sourceId;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetLength()
    {
        return 10;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override short __n2e881a43b62accc5958e93f8()
    {
        return 4;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPattern()
    {
        // Without an id the pattern is the path between two resource fragments; with one, the id
        // and two more fragments follow the path.
        if (this.sourceId == null)
        {
            return ResourceStrings2.GetString(-923276259) + this.sourcePath + ResourceStrings2.GetString(-923330056);
        }
        string[] parts = new string[5];
        parts[0] = ResourceStrings2.GetString(-923276259);
        parts[1] = this.sourcePath;
        parts[2] = ResourceStrings2.GetString(-923506485);
        parts[3] = this.sourceId;
        parts[4] = ResourceStrings2.GetString(-923506478);
        return string.Concat(parts);
    }
    public override bool Matches(IDrawingDocument document, string name)
    {
        // With no id, matching only checks that the document contains the path; otherwise the
        // value at the path must equal the id.
        if (this.sourceId == null)
        {
            return document.Contains(this.sourcePath);
        }
        string uri = this.sourcePath;
        return document.GetValue(uri).Equals(this.sourceId);
    }
    protected string ResolveQualifiedName(IDrawingDocument document)
    {
        // A null name means a plain path lookup with no namespace.
        if (this.sourceName == null)
        {
            return document.GetValue(this.GetSourcePath());
        }
        // When the name equals this resource string, sourceName itself is passed as the namespace
        // rather than looked up.
        if (this.GetSourceName() == ResourceStrings2.GetString(-923336345))
        {
            return document.Resolve(this.sourceName, this.GetSourcePath());
        }
        // Otherwise the name is mapped through LookupNamespace on the owner's donl().fele() chain,
        // and that result serves as the namespace.
        string uri = this.GetOwner().donl().fele().LookupNamespace(this.GetSourceName());
        return document.Resolve(uri, this.GetSourcePath());
    }
    /// <summary>
    /// Same three-way choice as ResolveQualifiedName, but tests for a value instead of reading it.
    /// </summary>
    protected bool HasQualifiedMatch(IDrawingDocument document)
    {
        if (this.sourceName == null)
        {
            return document.Contains(this.GetSourcePath());
        }
        if (this.GetSourceName() == ResourceStrings2.GetString(-923336345))
        {
            return document.HasValueFor(this.sourceName, this.GetSourcePath());
        }
        string uri = this.GetOwner().donl().fele().LookupNamespace(this.GetSourceName());
        return document.HasValueFor(uri, this.GetSourcePath());
    }
}
