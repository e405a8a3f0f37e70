/// <summary>
/// Holds one ServiceList2 reference, null until SetContent stores one; GetContent returns that same
/// reference.
/// </summary>
internal sealed class ContentHolder2
{
    private ServiceList2 content;

    public void SetContent(ServiceList2 value)
    {
        content = value;
    }

    public ServiceList2 GetContent()
    {
        return content;
    }
}
