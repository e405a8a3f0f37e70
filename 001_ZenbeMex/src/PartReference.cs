/// <summary>
/// Holds a part's name, content type and target. The name and content type are fixed at
/// construction, while the target can change through SetTarget. Clone makes a shallow member-wise
/// copy, so setting the clone's target leaves the original's target untouched.
/// </summary>
internal sealed class PartReference
{
    private readonly string _name;
    private readonly string _contentType;
    private string _target;

    internal PartReference(string name, string contentType, string target)
    {
        _name = name;
        _contentType = contentType;
        _target = target;
    }

    internal string Name()
    {
        return _name;
    }

    internal string ContentType()
    {
        return _contentType;
    }

    internal string Target()
    {
        return _target;
    }

    internal void SetTarget(string target)
    {
        _target = target;
    }

    internal PartReference Clone()
    {
        return (PartReference)MemberwiseClone();
    }
}
