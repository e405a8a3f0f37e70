/// <summary>
/// HasExtendedData reads an item count after the base data, and HasExtraData writes that count
/// after the base output. ReadExtraData hands polyline to each referenced object found by handle
/// and skips handles with no match.
/// </summary>
internal class ItemListWriter2 : Polyline3DRecord
{
    private int itemCount;
    public override bool HasExtendedData()
    {
        base.HasExtendedData();
        itemCount = ReadInt();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer)
    {
        base.HasExtraData(writer);
        reader.WriteInteger(itemCount);
        return true;
    }

    public override void ReadExtraData(EntityCollection entities)
    {
        base.ReadExtraData(entities);
        foreach (HandleEntry entry in GetReferences())
        {
            DwgObjectReader target = entities.FindByHandle(entry.GetHandle());
            if (target == null) continue;
            target.ReadPolylineBase(polyline);
        }
    }
}
