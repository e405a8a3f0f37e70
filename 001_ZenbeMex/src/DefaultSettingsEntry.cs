/// <summary>
/// Builds a FourPartBase from five fixed StringTable strings and takes no arguments.
/// </summary>
internal sealed class DefaultSettingsEntry : FourPartBase
{
    internal DefaultSettingsEntry() : base(StringTable.cgza(1247612706), StringTable.cgza(1247612692), StringTable.cgza(1247612658), StringTable.cgza(1247612762), StringTable.cgza(1247612741))
    {
    }
}
