/// <summary>
/// A typed collection of ComRecordBase items, hidden from COM.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class ComItem : CollectionBase<ComRecordBase>
{
    public ComItem()
    {
    }
}
