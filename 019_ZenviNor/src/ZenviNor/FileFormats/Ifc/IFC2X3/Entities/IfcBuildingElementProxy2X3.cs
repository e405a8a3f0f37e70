  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBuildingElementProxy2X3 : IfcBuildingElement2X3
   {
    private IfcElementCompositionEnum2X3? compositionType;
    [EntityAttribute]
    public IfcElementCompositionEnum2X3? CompositionType
    {
     get {return compositionType;}
     set {compositionType = value;}
    }
   }
  }
