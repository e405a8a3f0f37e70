/// <summary>
/// Descriptor holding identifier, category, description, end points, indexes, label and owner.
/// </summary>
internal sealed class GeometryEntity : ObjectDescriptor
{
    /// <summary>
    /// Each field is read through a public getter but written only through a private setter, so
    /// values can change only from code inside this class.
    /// </summary>
    private string identifier;
    private string category;
    private string description;
    private Vector24 source;
    private Vector24 target;
    /// <summary>
    /// GetIndexes returns this array itself, not a copy, so a caller that changes its elements
    /// changes what this entity holds.
    /// </summary>
    private int[] indexes;
    private string label;
    private MetadataRecord2 owner;

    public string GetIdentifier()
    {
        return identifier;
    }

    private void SetIdentifier(string value)
    {
        identifier = value;
    }

    public string GetCategory()
    {
        return category;
    }

    private void SetCategory(string value)
    {
        category = value;
    }

    public string GetDescription()
    {
        return description;
    }

    private void SetDescription(string value)
    {
        description = value;
    }

    public Vector24 GetSource()
    {
        return source;
    }

    private void SetSource(Vector24 value)
    {
        source = value;
    }

    public Vector24 GetTarget()
    {
        return target;
    }

    private void SetTarget(Vector24 value)
    {
        target = value;
    }

    public int[] GetIndexes()
    {
        return indexes;
    }

    private void SetIndexes(int[] value)
    {
        indexes = value;
    }

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    public MetadataRecord2 GetOwner()
    {
        return owner;
    }

    /// <summary>
    /// Like the other setters, this assigns the value as given with no null check, so a null stored
    /// here comes back as null from the matching getter.
    /// </summary>
    private void SetOwner(MetadataRecord2 value)
    {
        owner = value;
    }
}
