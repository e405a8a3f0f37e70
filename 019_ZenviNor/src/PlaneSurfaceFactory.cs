/// <summary>
/// Creates a new, empty plane surface entity each time it is asked.
/// </summary>
internal sealed class PlaneSurfaceFactory : ICadEntityProvider {
public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity() {
return new ZenviNor.FileFormats.Cad.CadObjects.CadPlaneSurface();
}
}
