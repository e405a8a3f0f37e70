  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcCableSegmentType2X3 : IfcFlowSegmentType2X3
   {
    private IfcCableSegmentTypeEnum2X3? predefinedType;
    [EntityAttribute]
    public IfcCableSegmentTypeEnum2X3? PredefinedType
    {
     get {return predefinedType;}
     set {predefinedType = value;}
    }
   }
  }
