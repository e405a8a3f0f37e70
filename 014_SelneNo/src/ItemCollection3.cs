/*
 * Data-source container of type Data2 whose entries are read back as raw data blocks. The JSON
 * constructor starts with no items, while the internal constructor also validates the items it is
 * given.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal class ItemCollection3 : DataSourceContainer
{
    [JsonConstructor]
    public ItemCollection3() : base((LinkedFileBase[])null)
    {
        SetDataSourceType(BoxType2.Data2);
    }

    internal ItemCollection3(LinkedFileBase[] items) : base(items)
    {
        SetDataSourceType(BoxType2.Data2);
        ValidateDataSources(items);
    }

    public override int GetSecondCode()
    {
        return 1819175730;
    }

    public RawDataBlock2 this[int index]
    {
        get { return (RawDataBlock2)GetDataSources()[index]; }
    }
}
