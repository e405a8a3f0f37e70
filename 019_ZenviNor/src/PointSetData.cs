/// <summary>
/// Element holding a point count, an index map and polygons.
/// </summary>
internal sealed class PointSetData : Element5
{
    /// <summary>
    /// Not checked against the lengths of indexMap or polygons.
    /// </summary>
    private int count;
    /// <summary>
    /// The setter stores the caller's array itself, so later changes to that array show through
    /// GetIndexMap.
    /// </summary>
    private int[] indexMap;
    /// <summary>
    /// Stored by reference like indexMap; no setter copies or validates.
    /// </summary>
    private ZenviNor.Point[][] polygons;

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public int[] GetIndexMap()
    {
        return this.indexMap;
    }

    public void SetIndexMap(int[] value)
    {
        this.indexMap = value;
    }

    public ZenviNor.Point[][] GetPolygons()
    {
        return this.polygons;
    }

    public void SetPolygons(ZenviNor.Point[][] value)
    {
        this.polygons = value;
    }
}
