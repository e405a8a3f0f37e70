using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcLShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IPlanarSpan, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        IfcPositiveLengthMeasure2X3 _depth;
        IfcPositiveLengthMeasure2X3 _width;
        IfcPositiveLengthMeasure2X3 _thickness;
        IfcPositiveLengthMeasure2X3 _filletRadius;
        IfcPositiveLengthMeasure2X3 _edgeRadius;
        IfcPlaneAngleMeasure2X3 _legSlope;
        IfcPositiveLengthMeasure2X3 _centreOfGravityInX;
        IfcPositiveLengthMeasure2X3 _centreOfGravityInY;

        double IPlanarSpan.GetStartX()
        {
            return Depth.Value.Value;
        }
        double IPlanarSpan.GetStartY()
        {
            return EdgeRadius?.Value.Value ?? 0;
        }
        double IPlanarSpan.GetEndX()
        {
            return FilletRadius?.Value.Value ?? 0;
        }
        double IPlanarSpan.GetEndY()
        {
            return Thickness.Value.Value;
        }
        double IPlanarSpan.GetRadius()
        {
            return Width?.Value.Value ?? Depth.Value.Value;
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 Depth
        {
            get { return this._depth; }
            set { this._depth = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 Width
        {
            get { return this._width; }
            set { this._width = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 Thickness
        {
            get { return this._thickness; }
            set { this._thickness = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 FilletRadius
        {
            get { return this._filletRadius; }
            set { this._filletRadius = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 EdgeRadius
        {
            get { return this._edgeRadius; }
            set { this._edgeRadius = value; }
        }

        [EntityAttribute()]
        public IfcPlaneAngleMeasure2X3 LegSlope
        {
            get { return this._legSlope; }
            set { this._legSlope = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 CentreOfGravityInX
        {
            get { return this._centreOfGravityInX; }
            set { this._centreOfGravityInX = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 CentreOfGravityInY
        {
            get { return this._centreOfGravityInY; }
            set { this._centreOfGravityInY = value; }
        }
    }
}
