/*
 * Reads and writes a polyface mesh entity's fields and attaches its vertex objects.
 * HasExtendedData reads the M and N vertex counts and the owned object count, and HasExtraData
 * writes them back in the same order. ReadExtraData uses that count to limit how many referenced
 * vertex or sequence-end handlers are applied to the mesh.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class PolyFaceMeshHandler : CadEntityHandler2 {

    // -------------------------------------------------
    // FIELDS / PROPERTIES
    // -------------------------------------------------
    private readonly CadPolyFaceMesh mesh;
    /// <summary>
    /// Set by HasExtendedData or ReadCount2, and written back unchanged by HasExtraData and
    /// WriteCount.
    /// </summary>
    private int ownedObjectCount;



    // -------------------------------------------------
    // CONSTRUCTORS
    // -------------------------------------------------
    public PolyFaceMeshHandler(CadPolyFaceMesh polyFaceMesh, AcDbObjectType objectType, DimensionData data):
        base(polyFaceMesh, objectType, data) {
        this.mesh = polyFaceMesh;
    }

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public override void ReadExtraData(EntityCollection entities) {
        base.ReadExtraData(entities);
        // Index 0 is skipped, and the loop stops once readCount exceeds ownedObjectCount, so a
        // count of 3 lets up to 4 matching objects be applied. Only code-3 references that resolve
        // to a VertexHandler or SeqendEntityWrapper are counted.
        for(int index = 1, readCount = 0; index < this.GetReferences().Count && readCount <= this.ownedObjectCount; index++) {
            if (this.GetReferences()[index].GetCode() == 3) {
                long handle = this.GetReferences()[index].GetHandle();
                DwgObjectReader objectReader = entities.FindByHandle(handle);
                if (objectReader != null) {
                    if (objectReader is VertexHandler || objectReader is SeqendEntityWrapper) {
                        objectReader.ReadPolylineBase(this.mesh);
                        readCount++;
                    }
                }
            }
        }
    }



    public override bool HasExtendedData() {
        // The read order must match HasExtraData's write order, or every later field would shift.
        this.mesh.MeshMVertexCount = this.ReadShort();
        this.mesh.MeshNVertexCount = this.ReadShort();
        this.ownedObjectCount = this.ReadInt();
        return true;
    }

    protected override bool HasExtraData(BitWriter5 writer) {
        this.reader.WriteSmallInt(this.mesh.MeshMVertexCount);
        this.reader.WriteSmallInt(this.mesh.MeshNVertexCount);
        this.reader.WriteInteger(this.ownedObjectCount);
        return true;
    }



    internal override string ReadText() {
        return this.ReadLabel();
    }

    internal override void WriteText(string text) {
        this.WriteLabel(text);
    }

    /// <summary>
    /// Reads only the owned object count as a virtual step, replacing any value HasExtendedData
    /// stored.
    /// </summary>
    protected virtual void ReadCount2() {
        this.ownedObjectCount = this.ReadInt();
    }

    protected virtual void WriteCount() {
        this.reader.WriteInteger(this.ownedObjectCount);
    }

    protected override void ReadTail() {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer) {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }
}
