/// <summary>
/// Initializes by writing a single true flag through the inherited writer.
/// </summary>
internal class DefaultInitializer3 : AppIdTableWriter
{
    protected override void Initialize()
    {
        this.WriteFlag(true);
    }
}
