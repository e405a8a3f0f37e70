/// <summary>
/// Supplies a new CAD coordination model object on each GetCadEntity call.
/// </summary>
internal sealed class CoordinationModelFactory : ICadEntityProvider {
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity() {
        return new ZenviNor.FileFormats.Cad.CadObjects.CadCoordinationModel();
    }
}
