/// <summary>
/// PathSource subclass whose GetSize override always returns one fixed integer constant.
/// </summary>
[StringValue]
internal sealed class ClassIdSource : PathSource
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 1986884459;
    }
}
