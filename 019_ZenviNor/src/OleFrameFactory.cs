/// <summary>
/// Returns a newly constructed CadOleFrame on every call to GetCadEntity.
/// </summary>
internal sealed class OleFrameFactory : ICadEntityProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity() {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadOleFrame();
    }
}
