/// <summary>
/// Declares the DGNUNDERLAY CAD entity; its constructor only sets the entity type.
/// </summary>
[Label]
internal sealed class DgnUnderlayEntity : CadEntity2
{
      public DgnUnderlayEntity()
      {
            this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DGNUNDERLAY);
      }
}
