  using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
  namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
  {
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisible(false)]
   public class IfcCShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IBoundedEntity, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
   {
    private IfcPositiveLengthMeasure2X3 depth;
    private IfcPositiveLengthMeasure2X3 width;
    private IfcPositiveLengthMeasure2X3 wallThickness;
    private IfcPositiveLengthMeasure2X3 girth;
    private IfcPositiveLengthMeasure2X3 internalFilletRadius;
    private IfcPositiveLengthMeasure2X3 centreOfGravityInX;
    double IBoundedEntity.GetLeft()
    {
     return Depth.Value.Value;
    }
    double IBoundedEntity.GetTop()
    {
     return Width.Value.Value;
    }
    double IBoundedEntity.GetRight()
    {
     return WallThickness.Value.Value;
    }
    double IBoundedEntity.GetBottom()
    {
     return Girth.Value.Value;
    }
    double IBoundedEntity.GetDepth()
    {
     return (InternalFilletRadius != null) ? InternalFilletRadius.Value.Value : 0.0;
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 Depth
    {
     get {return depth;}
     set {depth = value;}
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 Width
    {
     get {return width;}
     set {width = value;}
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 WallThickness
    {
     get {return wallThickness;}
     set {wallThickness = value;}
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 Girth
    {
     get {return girth;}
     set {girth = value;}
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 InternalFilletRadius
    {
     get {return internalFilletRadius;}
     set {internalFilletRadius = value;}
    }
    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 CentreOfGravityInX
    {
     get {return centreOfGravityInX;}
     set {centreOfGravityInX = value;}
    }
   }
  }
