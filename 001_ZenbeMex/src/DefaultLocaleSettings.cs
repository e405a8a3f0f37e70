/// <summary>
/// Passes five fixed string-table entries to the base constructor as the default settings.
/// </summary>
internal sealed class DefaultLocaleSettings : FourPartBase
{
    internal DefaultLocaleSettings()
        : base(StringTable.cgza(1247611476), StringTable.cgza(1247617751), StringTable.cgza(1247617687), StringTable.cgza(1247617611), StringTable.cgza(1247617549))
    {
    }
}
