/// <summary>
/// Holds an array of CodeTableState values, stored and returned by reference without copying or
/// checks.
/// </summary>
internal sealed class ComponentHolder : fhx
{
    private CodeTableState[] components;

    public ComponentHolder()
    {
    }

    public CodeTableState[] GetComponents()
    {
        return components;
    }

    public void SetComponents(CodeTableState[] value)
    {
        components = value;
    }
}
