/// <summary>
/// Constructor-only class: it registers the fill and ten inherited members under one string-table
/// key, then sets the entity type to POLYLINE.
/// </summary>
[LabelAttribute]
internal sealed class CadPolylineHandler : PolylineEntry
{
    public CadPolylineHandler() : base()
    {
        base.GetFill().beof(StringTable.GetString(1522676951), this);
        // Same members and order as CadPolylineAltHandler; only the string-table key passed to
        // GetFill().beof and AddEntity differs.
        AddEntity(StringTable.GetString(1522676951), dajr);
        AddEntity(StringTable.GetString(1522676951), daka);
        AddEntity(StringTable.GetString(1522676951), dajt);
        AddEntity(StringTable.GetString(1522676951), dajw);
        AddEntity(StringTable.GetString(1522676951), dajs);
        AddEntity(StringTable.GetString(1522676951), daju);
        AddEntity(StringTable.GetString(1522676951), dajv);
        AddEntity(StringTable.GetString(1522676951), dajx);
        AddEntity(StringTable.GetString(1522676951), dajy);
        AddEntity(StringTable.GetString(1522676951), dajz);
        this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.POLYLINE);
    }
}
