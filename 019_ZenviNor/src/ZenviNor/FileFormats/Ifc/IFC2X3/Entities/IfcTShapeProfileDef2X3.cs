using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
  [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
  [ComVisible(false)]
  public class IfcTShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IBoundingVolume, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
  {
    private IfcPositiveLengthMeasure2X3 depth;
    private IfcPositiveLengthMeasure2X3 flangeWidth;
    private IfcPositiveLengthMeasure2X3 webThickness;
    private IfcPositiveLengthMeasure2X3 flangeThickness;
    private IfcPositiveLengthMeasure2X3 filletRadius;
    private IfcPositiveLengthMeasure2X3 flangeEdgeRadius;
    private IfcPositiveLengthMeasure2X3 webEdgeRadius;
    private IfcPlaneAngleMeasure2X3 webSlope;
    private IfcPlaneAngleMeasure2X3 flangeSlope;
    private IfcPositiveLengthMeasure2X3 centreOfGravityInY;

    double IBoundingVolume.GetMinX() => this.Depth.Value.Value;

    double IBoundingVolume.GetMaxX() => this.FlangeWidth.Value.Value;

    double IBoundingVolume.GetMinY() => this.WebThickness.Value.Value;

    double IBoundingVolume.GetMaxY() => this.FlangeThickness.Value.Value;

    double IBoundingVolume.GetMinZ() => this.FilletRadius == null ? 0.0 : this.FilletRadius.Value.Value;

    double IBoundingVolume.GetMaxZ() => this.FlangeEdgeRadius == null ? 0.0 : this.FlangeEdgeRadius.Value.Value;

    double IBoundingVolume.GetWidth() => this.WebEdgeRadius == null ? 0.0 : this.WebEdgeRadius.Value.Value;

    double IBoundingVolume.GetHeight() => this.FlangeSlope == null ? 0.0 : this.FlangeSlope.Value;

    double IBoundingVolume.GetDepth() => this.WebSlope == null ? 0.0 : this.WebSlope.Value;

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 Depth
    {
      get
      {
        return this.depth;
      }
      set => this.depth = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 FlangeWidth
    {
      get
      {
        return this.flangeWidth;
      }
      set => this.flangeWidth = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 WebThickness
    {
      get
      {
        return this.webThickness;
      }
      set => this.webThickness = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 FlangeThickness
    {
      get
      {
        return this.flangeThickness;
      }
      set => this.flangeThickness = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 FilletRadius
    {
      get
      {
        return this.filletRadius;
      }
      set => this.filletRadius = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 FlangeEdgeRadius
    {
      get
      {
        return this.flangeEdgeRadius;
      }
      set => this.flangeEdgeRadius = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 WebEdgeRadius
    {
      get
      {
        return this.webEdgeRadius;
      }
      set => this.webEdgeRadius = value;
    }

    [EntityAttribute]
    public IfcPlaneAngleMeasure2X3 WebSlope
    {
      get
      {
        return this.webSlope;
      }
      set => this.webSlope = value;
    }

    [EntityAttribute]
    public IfcPlaneAngleMeasure2X3 FlangeSlope
    {
      get
      {
        return this.flangeSlope;
      }
      set => this.flangeSlope = value;
    }

    [EntityAttribute]
    public IfcPositiveLengthMeasure2X3 CentreOfGravityInY
    {
      get
      {
        return this.centreOfGravityInY;
      }
      set => this.centreOfGravityInY = value;
    }
  }
}
