/// <summary>
/// Constructor-only class: it registers the fill and ten inherited members under one string-table
/// key, then sets the entity type to POLYLINE.
/// </summary>
[LabelAttribute]
internal sealed class CadPolylineAltHandler : PolylineEntry
{
    public CadPolylineAltHandler() : base()
    {
        base.GetFill().beof(StringTable.GetString(1522676984), this);
        // The ten AddEntity calls run in a fixed order; they match CadPolylineHandler except for
        // the key.
        AddEntity(StringTable.GetString(1522676984), dajr);
        AddEntity(StringTable.GetString(1522676984), daka);
        AddEntity(StringTable.GetString(1522676984), dajt);
        AddEntity(StringTable.GetString(1522676984), dajw);
        AddEntity(StringTable.GetString(1522676984), dajs);
        AddEntity(StringTable.GetString(1522676984), daju);
        AddEntity(StringTable.GetString(1522676984), dajv);
        AddEntity(StringTable.GetString(1522676984), dajx);
        AddEntity(StringTable.GetString(1522676984), dajy);
        AddEntity(StringTable.GetString(1522676984), dajz);
        this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.POLYLINE);
    }
}
