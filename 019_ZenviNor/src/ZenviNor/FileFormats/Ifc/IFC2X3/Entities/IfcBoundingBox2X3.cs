  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcBoundingBox2X3 : IfcGeometricRepresentationItem2X3
   {
    private IfcCartesianPoint2X3 corner;
    private IfcPositiveLengthMeasure2X3 xDim;
    private IfcPositiveLengthMeasure2X3 yDim;
    private IfcPositiveLengthMeasure2X3 zDim;
    /// <summary>
    /// The lower left point of the bounding box prior to any local placement.
    /// </summary>
    [EntityAttribute]
    public IfcCartesianPoint2X3 Corner
    {
     get {return corner;}
     set {corner = value;}
    }
    /// <summary>
    /// The size of the bounding box in X direction of the local placement.
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 XDim
    {
     get {return xDim;}
     set {xDim = value;}
    }
    /// <summary>
    /// The size of the bounding box in Y direction of the local placement.
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 YDim
    {
     get {return yDim;}
     set {yDim = value;}
    }
    /// <summary>
    /// The size of the bounding box in Z direction of the local placement.
    /// </summary>
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 ZDim
    {
     get {return zDim;}
     set {zDim = value;}
    }
   }
  }
