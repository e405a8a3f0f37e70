using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;

/// <summary>
/// Creates an empty polyface mesh entity on demand, to be filled in by a reader.
/// </summary>
internal sealed class PolyFaceMeshFactory : ICadEntityProvider {

    // -------------------------------------------------
    // PUBLIC METHODS
    // -------------------------------------------------
    public CadEntityBase GetCadEntity() {
        return new CadPolyFaceMesh();
    }
}
