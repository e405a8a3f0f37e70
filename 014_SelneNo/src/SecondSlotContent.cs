/// <summary>
/// Holds a name string and a MetadataEntry target with typed accessors. The private object-typed
/// pair wraps them and casts on set, so passing any other type throws InvalidCastException.
/// </summary>
internal sealed class SecondSlotContent : ElementContainer
{
    private string name;
    private MetadataEntry target;

    public string GetName()
    {
        return name;
    }

    public void SetName(string p0)
    {
        name = p0;
    }

    public MetadataEntry GetTarget()
    {
        return target;
    }

    public void SetTarget(MetadataEntry p0)
    {
        target = p0;
    }

    private object GetNameObject()
    {
        return GetName();
    }

    private void SetNameObject(object data)
    {
        SetName((string)data);
    }

    private object GetTargetObject()
    {
        return GetTarget();
    }

    private void SetTargetObject(object data)
    {
        SetTarget((MetadataEntry)data);
    }
}
