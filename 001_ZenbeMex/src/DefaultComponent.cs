/// <summary>
/// A ComponentBase constructed with one fixed StringTable string.
/// </summary>
internal sealed class DefaultComponent : ComponentBase
{
    internal DefaultComponent()
        : base(StringTable.GetString(1247620831))
    {
    }
}
