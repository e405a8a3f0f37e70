/// <summary>
/// Serializes a layer table record. It supplies the layer's name and fixed locked and enabled
/// flags, and writes a normalized color. Before writing, it clears xdata names. OnBeforeSave and
/// HasNegativeColor are the hooks subclasses can override.
/// </summary>
internal class LayerObject : OwnedObjectRecord
{
    private readonly ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layer;

    protected bool stateFlag;

    public LayerObject(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadTables.CadLayerTable layerTable, DimensionData document)
        : base(writer, layerTable, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.LAYER, document)
    {
        layer = layerTable;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadLayerTable GetLayer()
    {
        return layer;
    }

    public override bool HasExtraData()
    {
        // Hook runs before ColorId is read, so an override can change the color that gets written.
        OnBeforeSave();
        var colorId = GetLayer().ColorId;
        // Normalizes negative colors: below -1 the sign is dropped (-7 becomes 7), and -1 becomes
        // 0. Non-negative values, possible if an override returns true, pass through unchanged.
        if (HasNegativeColor())
        {
            if (colorId < -1)
            {
                colorId *= -1;
            }
            else if (colorId == -1)
            {
                colorId = 0;
            }
        }
        WriteColor(colorId);
        return true;
    }

    public override void PrepareXdata(ItemCollection12 items)
    {
        // Nothing to do when the layer has no xdata container or it is empty.
        if (GetLayer().XdataContainer == null || GetLayer().XdataContainer.Xdatas.Count <= 0)
        {
            return;
        }
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadXdata xdata in GetLayer().XdataContainer.Xdatas)
        {
            // Clears every xdata entry's name on the layer itself, so the change persists after
            // writing.
            xdata.Name = null;
        }
    }

    protected virtual void OnBeforeSave()
    {
    }

    protected override string GetEntityName()
    {
        return GetLayer().Name;
    }

    protected override bool GetLockedFlag()
    {
        return false;
    }

    protected override bool GetEnabledFlag()
    {
        return true;
    }

    /// <summary>
    /// Default test is a plain negative ColorId; subclasses may widen or narrow when normalization
    /// applies.
    /// </summary>
    protected virtual bool HasNegativeColor()
    {
        return GetLayer().ColorId < 0;
    }
}
