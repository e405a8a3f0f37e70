using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

/// <summary>
/// Creates face record entities.
/// </summary>
internal sealed class FaceRecordFactory : ICadEntityProvider
{
    /// <summary>
    /// Returns a new face record on every call, so callers never share an instance.
    /// </summary>
    public CadEntityBase GetCadEntity()
    {
        return new CadFaceRecord();
    }
}
