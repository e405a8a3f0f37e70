/// <summary>
/// Declares a parameterless attribute type with no members of its own.
/// </summary>
internal sealed class MarkerAttribute2 : System.Attribute
{
    public MarkerAttribute2()
    {
    }
}
