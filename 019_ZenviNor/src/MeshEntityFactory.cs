/*
 * Returns a new CadMesh on every GetCadEntity call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

#nullable disable

internal sealed class MeshEntityFactory : ICadEntityProvider
{
  public CadEntityBase GetCadEntity() => new CadMesh();
}
