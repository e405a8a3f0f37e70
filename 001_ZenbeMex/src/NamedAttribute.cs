/// <summary>
/// An output item that passes a name to the base and returns a fixed value string from GetValue.
/// </summary>
internal sealed class NamedAttribute : IOutputItem
{
    private readonly string value;
    internal NamedAttribute(string d, string e) : base(d)
    {
        value = e;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override string GetValue()
    {
        return value;
    }
}
