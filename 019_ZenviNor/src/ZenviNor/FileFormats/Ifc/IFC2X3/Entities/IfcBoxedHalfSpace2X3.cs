  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBoxedHalfSpace2X3 : IfcHalfSpaceSolid2X3
   {
    private IfcBoundingBox2X3 enclosure;
    /// <summary>
    /// Bounding Box with unlimited positive extent.
    /// </summary>
    [EntityAttribute]
    public IfcBoundingBox2X3 Enclosure
    {
     get {return enclosure;}
     set {enclosure = value;}
    }
   }
  }
