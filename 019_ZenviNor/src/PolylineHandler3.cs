/*
 * Reads and writes a polyline entity's header fields and connects the objects it references.
 * HasExtendedData reads the flag, surface type, widths, thickness, elevation, extrusion and owned
 * object count, and HasExtraData writes them back in the same order. ReadExtraData resolves every
 * reference, including the relative codes, against the loaded entities, and each handler it finds
 * applies itself to the polyline.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PolylineHandler3 : CadEntityHandler2 {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    protected CadPolyline polyline;
    /// <summary>
    /// Stored and written back as read; ReadExtraData does not use it, so every resolvable
    /// reference is applied.
    /// </summary>
    private int ownedObjectCount;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public PolylineHandler3(CadPolyline entity, AcDbObjectType objectType, DimensionData data):
        base(entity, objectType, data) {
        this.polyline = entity;
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    protected override void OnEntityAssigned(CadEntityBase entity) {
        // Keeps the typed field in step when the base replaces its entity; the cast throws if the
        // new entity is not a CadPolyline.
        this.polyline = (CadPolyline)entity;
    }

    public override bool HasExtendedData() {
        this.polyline.Flag = (CadPolylineFlag)this.ReadShort();
        this.polyline.SurfaceType = this.ReadShort();
        this.polyline.StartWidth = this.ReadDoubleField();
        this.polyline.EndWidth = this.ReadDoubleField();
        this.polyline.Thickness = this.ReadBitThickness();
        this.polyline.Elevation = this.ReadDoubleField();
        this.ReadBitExtrusion(this.polyline.ExtrusionDirection);
        this.ownedObjectCount = this.ReadInt();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer) {
        this.reader.WriteSmallInt((short)this.polyline.Flag);
        this.reader.WriteSmallInt(this.polyline.SurfaceType);
        this.reader.WriteDouble(this.polyline.StartWidth);
        this.reader.WriteDouble(this.polyline.EndWidth);
        this.reader.WriteThickness(this.polyline.Thickness);
        this.reader.WriteDouble(this.polyline.Elevation);
        this.reader.WriteExtrusion(this.polyline.ExtrusionDirection);
        this.reader.WriteInteger(this.ownedObjectCount);
        return true;
    }

    public override void ReadExtraData(EntityCollection entities) {
        base.ReadExtraData(entities);
        // Every reference is tried, and handles that resolve to no loaded object are skipped.
        foreach(HandleEntry entry in this.GetReferences()) {
            long handle = this.ResolveHandle(entry);
            DwgObjectReader objectReader = entities.FindByHandle(handle);
            if (objectReader == null)
                continue;

            objectReader.ReadPolylineBase(this.polyline);
        }
    }

    /// <summary>
    /// Codes 6 and 8 give one above or one below this object's handle, while codes 10 and 12 add or
    /// subtract the entry's handle; any other code uses the entry's handle as is. With an own
    /// handle of 0x20 and an entry handle of 5, code 10 gives 0x25 and code 12 gives 0x1B.
    /// </summary>
    private long ResolveHandle(HandleEntry entry) {
        int code = entry.GetCode();
        if (code == 6) {
            return this.GetHandle2() + 1L;
        }

        if (code == 8) {
            return this.GetHandle2() - 1L;
        }

        if (code == 10) {
            return this.GetHandle2() + entry.GetHandle();
        }

        if (code == 12) {
            return this.GetHandle2() - entry.GetHandle();
        }

        return entry.GetHandle();
    }

    internal override string ReadText() {
        return this.ReadLabel();
    }

    internal override void WriteText(string text) {
        base.WriteLabel(text);
    }
}
