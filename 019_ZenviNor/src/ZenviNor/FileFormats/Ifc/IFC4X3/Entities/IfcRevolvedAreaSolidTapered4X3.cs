namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
  [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [System.Runtime.InteropServices.ComVisible(false)]
  public class IfcRevolvedAreaSolidTapered4X3 : IfcRevolvedAreaSolid4X3
  {
    private IfcProfileDef4X3 endSweptArea;

    [EntityAttribute]
    public IfcProfileDef4X3 EndSweptArea
    {
      get => this.endSweptArea;
      set => this.endSweptArea = value;
    }
  }
}
