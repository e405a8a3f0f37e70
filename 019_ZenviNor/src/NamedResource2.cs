/// <summary>
/// Holds a resource name and a RecordInfo handle behind plain get/set pairs with no checks. The
/// private object-typed accessors forward to those pairs, and their setters cast, so passing a
/// value of another type throws InvalidCastException.
/// </summary>
internal sealed class NamedResource2 : ComponentBase2
{
    private string resourceName;

    private RecordInfo resourceHandle;

    public string GetResourceName()
    {
        return this.resourceName;
    }

    public void SetResourceName(string value)
    {
        this.resourceName = value;
    }

    public RecordInfo GetResourceHandle()
    {
        return this.resourceHandle;
    }

    public void SetResourceHandle(RecordInfo value)
    {
        this.resourceHandle = value;
    }

    private object GetResourceNameObject()
    {
        return this.GetResourceName();
    }

    private void SetResourceNameObject(object value)
    {
        this.SetResourceName((string)value);
    }

    private object GetResourceHandleObject()
    {
        return this.GetResourceHandle();
    }

    private void SetResourceHandleObject(object value)
    {
        this.SetResourceHandle((RecordInfo)value);
    }
}
