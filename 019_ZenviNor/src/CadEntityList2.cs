/// <summary>
/// A list of CAD entities whose Clone builds a new list holding the same elements in the same
/// order, without cloning each element.
/// </summary>
internal sealed class CadEntityList2 : System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>, System.ICloneable
{
    public object Clone()
    {
        CadEntityList2 list = new CadEntityList2();
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase current in this)
        {
            list.Add(current);
        }
        return list;
    }
}
