/*
 * Sets up a polyline entity. The constructor registers a series of entries under one string-table
 * name through AddEntity, then tags the entity type as POLYLINE.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Represents a polyline entity.
/// </summary>
[LabelAttribute]
internal sealed class CadPolylineEntity : PolylineEntry
{
    public CadPolylineEntity()
    {
        // GetFill().beof receives the same name and this entity before any entry is added.
        this.GetFill().beof(StringTable.GetString(1522676749), this);
        this.AddEntity(StringTable.GetString(1522676749), dajr);
        this.AddEntity(StringTable.GetString(1522676749), daka);
        this.AddEntity(StringTable.GetString(1522676749), dajt);
        this.AddEntity(StringTable.GetString(1522676749), dajw);
        this.AddEntity(StringTable.GetString(1522676749), dajs);
        this.AddEntity(StringTable.GetString(1522676749), daju);
        this.AddEntity(StringTable.GetString(1522676749), dajv);
        this.AddEntity(StringTable.GetString(1522676749), dajx);
        this.AddEntity(StringTable.GetString(1522676749), dajy);
        this.AddEntity(StringTable.GetString(1522676749), dajz);
        // The type tag is set only after every entry has been registered.
        this.SetEntityType(CadConsts.CadEntityTypeName.POLYLINE);
    }
}
