/// <summary>
/// BaseSettings preset whose five constructor arguments all come from fixed string-table entries.
/// </summary>
internal sealed class ResourceNameSet : BaseSettings
{
    internal ResourceNameSet()
        : base(StringTable.cgza(1247103405), StringTable.cgza(1247615929), StringTable.cgza(1247615968), StringTable.cgza(1247615912), StringTable.cgza(1247618061))
    {
    }
}
