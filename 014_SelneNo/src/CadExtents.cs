/// <summary>
/// Collects CAD entity values into groups while reading. Each Cad101 value opens a new group, the
/// following values go into that group, and reading stops at a Cad100 or Cad000 value.
/// </summary>
[LabelAttribute]
internal sealed class CadExtents
{
    private System.Collections.Generic.List<CadEntityRegistry> groups;

    public CadExtents()
    {
        groups = new System.Collections.Generic.List<CadEntityRegistry>();
    }

    public System.Collections.Generic.List<CadEntityRegistry> GetGroups()
    {
        return groups;
    }

    public void SetGroups(System.Collections.Generic.List<CadEntityRegistry> value)
    {
        groups = value;
    }

    /// <summary>
    /// Values that arrive before the first Cad101 are dropped. New groups are appended to the
    /// existing list rather than replacing it. The terminating value is returned unconsumed so the
    /// caller can handle it.
    /// </summary>
    internal CadEntityValue ReadGroups(IPageContainer container, CadEntityValue value)
    {
        CadEntityRegistry group = null;
        while (value.GetEntityAttribute() != SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad100 && value.GetEntityAttribute() != SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad000)
        {
            if (value.GetEntityAttribute() == SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad101)
            {
                group = new CadEntityRegistry();
                groups.Add(group);
            }
            else if (group != null)
            {
                group.GetEntities().Add(value);
            }
            value = container.GetHeader();
        }
        return value;
    }
}
