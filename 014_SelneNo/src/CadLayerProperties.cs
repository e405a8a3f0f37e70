/*
 * Holds a layer name (group code 2) and a color index (group code 70) as entries added under one
 * shared string-table key. The accessors read and write through those entries, and HasLayerFlag
 * reports the name entry's lock state.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

internal sealed partial class CadLayerProperties : CadEntityWithHandles
{
    public CadLayerProperties()
    {
        this.layerName = new CadStringEntry(CadEntityAttribute.Cad002);
        this.colorIndex = new CadShortEntry(CadEntityAttribute.Cad070);
        this.AddEntity(StringTable.GetString(1522673339), this.layerName);
        this.AddEntity(StringTable.GetString(1522673339), this.colorIndex);
    }

    public string GetLayerName2()
    {
        return this.layerName.GetValue52();
    }

    public void SetLayerName2(string value)
    {
        this.layerName.SetValue(value);
    }

    public bool HasLayerFlag()
    {
        return this.layerName.IsLocked();
    }

    public short GetColorIndex()
    {
        return this.colorIndex.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        this.colorIndex.SetValue(value);
    }
}
