/// <summary>
/// Keeps the string given to the constructor and returns it from GetName.
/// </summary>
internal sealed class NameWrapper
{
    private string name;
    public NameWrapper(string name)
    {
        this.name = name;
    }


    public string GetName()
    {
        return name;
    }
}
