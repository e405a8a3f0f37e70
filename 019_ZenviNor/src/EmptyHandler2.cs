/// <summary>
/// Resource host whose Reset2 does nothing, leaving all state untouched.
/// </summary>
internal sealed class EmptyHandler2 : ResourceHostBase
{
    public override void Reset2()
    {
    }
}
