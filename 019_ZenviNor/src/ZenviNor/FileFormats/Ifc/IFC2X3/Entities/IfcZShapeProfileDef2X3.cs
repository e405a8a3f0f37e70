using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Lookup Documentation: The Z shaped profile definition is a parametrically defined profile using a uniform wall thickness (that is the cross-sectional area of the profile is the 'length' of the profile definition multiplied by the 'thickness')
    /// NOTE	 The position of the profile is defined by the position of the bounding box of the profile
    /// HISTORY	 New entity in IFC Release 2 x
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcZShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IBoundingBoxProvider, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 depth;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 flangeWidth;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 webThickness;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 flangeThickness;		//IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 filletRadius;		//OPTIONAL IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 edgeRadius;		//OPTIONAL IfcPositiveLengthMeasure

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Depth
        {
            get { return this.depth; }
            set { this.depth = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 FlangeWidth
        {
            get { return this.flangeWidth; }
            set { this.flangeWidth = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 WebThickness
        {
            get { return this.webThickness; }
            set { this.webThickness = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 FlangeThickness
        {
            get { return this.flangeThickness; }
            set { this.flangeThickness = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 FilletRadius
        {
            get { return this.filletRadius; }
            set { this.filletRadius = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 EdgeRadius
        {
            get { return this.edgeRadius; }
            set { this.edgeRadius = value; }
        }

        double IBoundingBoxProvider.GetMinX()
        {
            return Depth.Value.Value;
        }

        double IBoundingBoxProvider.GetMaxX()
        {
            return FlangeWidth.Value.Value;
        }

        double IBoundingBoxProvider.GetMinY()
        {
            return WebThickness.Value.Value;
        }

        double IBoundingBoxProvider.GetMaxY()
        {
            return FlangeThickness.Value.Value;
        }

        double IBoundingBoxProvider.GetMinZ()
        {
            return FilletRadius != null ? FilletRadius.Value.Value : 0;
        }

        double IBoundingBoxProvider.GetMaxZ()
        {
            return EdgeRadius != null ? EdgeRadius.Value.Value : 0;
        }
    }
}
