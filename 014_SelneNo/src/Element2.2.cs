/// <summary>
/// An empty class with only a public parameterless constructor.
/// </summary>
internal class Element2
{
    public Element2()
    {
    }
}
