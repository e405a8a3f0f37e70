/// <summary>
/// Plain holder for two untyped values and an integer index.
/// </summary>
internal sealed class ContainerObject
{
    public object First;
    public object Second;
    public int Index;
}
