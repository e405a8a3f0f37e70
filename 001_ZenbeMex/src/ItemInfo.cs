/// <summary>
/// Plain record holding a version number, a title and a description.
/// </summary>
internal sealed class ItemInfo : RecordBase4
{
    internal uint Version;
    internal string Title;
    internal string Description;

    public ItemInfo()
    {
    }
}
