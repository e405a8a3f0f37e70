/// <summary>
/// Adds nothing to OdNodeReader beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyDrawHelper : OdNodeReader
{
    //methods
    public EmptyDrawHelper()
    {
    }
}
