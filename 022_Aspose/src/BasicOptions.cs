/// <summary>
/// Options type deriving from jf that adds only a parameterless constructor.
/// </summary>
internal sealed class BasicOptions : jf
{
    public BasicOptions()
    {
    }
}
