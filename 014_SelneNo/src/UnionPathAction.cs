using SelneNo;

/// <summary>
/// OptIn serializes only members marked with JsonProperty, so the path is the only member saved.
/// </summary>
[System.Serializable]
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class UnionPathAction : PdfAction
{
    /// <summary>
    /// Path.
    /// </summary>
    [Newtonsoft.Json.JsonPropertyAttribute]
    private GraphicsPath path;
    /// <summary>
    /// Initializes a new instance of the <see cref="UnionPathAction"/> class.
    /// </summary>
    /// <param name="path">Path.</param>
    public UnionPathAction(GraphicsPath path)
    {
        this.path = path;
    }

    /// <summary>
    /// Gets the associated data.
    /// </summary>
    public override object ActionData
    {
        get
        {
            return this.path;
        }
    }

    /// <summary>
    /// Gets the type of the Action.
    /// </summary>
    public override RegionOperation ActionType { get { return RegionOperation.UnionPath; } }

    /// <summary>
    /// Two actions are equal when their paths are equal under object.Equals, and two null paths
    /// count as equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj is UnionPathAction other)
        {
            return this.IsEqual(other);
        }

        return false;
    }

    /// <summary>
    /// A null path hashes to 0, in line with Equals treating two null paths as equal.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.path == null)
        {
            return 0;
        }
        return this.path.GetHashCode();
    }
    private bool IsEqual(UnionPathAction other) { return object.Equals(this.path, other.path); }
}
