/// <summary>
/// Mutable holder for one string name, null until SetName is called.
/// </summary>
internal sealed class NameHolder
{
    private string name;

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name = value;
    }
}
