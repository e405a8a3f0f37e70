/// <summary>
/// Defines <see cref="PaintInfo" />
/// </summary>
internal sealed class PaintInfo : ValueNodeBase
{
    /// <summary>
    /// Classifies a value by reference identity. The catalog value bvjh sets isSolid, bvji sets
    /// isEmpty, and any other value keeps its string form as resourceName. At most one flag is set,
    /// and resourceName stays null in both flag cases.
    /// </summary>
    private readonly bool isSolid;
    private readonly bool isEmpty;
    private readonly string resourceName;

    private PaintInfo(ValueBase value) : base(value)
    {
        if (ReferenceEquals(ValueCatalog.StandardProperties.bvjh, value))
        {
            this.isSolid = true;
            return;
        }

        if (ReferenceEquals(ValueCatalog.StandardProperties.bvji, value))
        {
            this.isEmpty = true;
            return;
        }

        this.resourceName = this.GetStringValue();
    }

    internal static PaintInfo Create(ValueBase value)
    {
        return new PaintInfo(value);
    }

    public bool IsSolid()
    {
        return this.isSolid;
    }

    public string GetResourceName()
    {
        return this.resourceName;
    }

    public bool IsEmpty()
    {
        return this.isEmpty;
    }
}
