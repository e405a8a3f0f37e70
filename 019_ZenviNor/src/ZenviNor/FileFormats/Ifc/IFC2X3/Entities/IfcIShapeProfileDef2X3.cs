using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcIShapeProfileDef2X3 : IfcParameterizedProfileDef2X3, IDimensionalEntity, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        IfcPositiveLengthMeasure2X3 _overallWidth;
        IfcPositiveLengthMeasure2X3 _overallDepth;
        IfcPositiveLengthMeasure2X3 _webThickness;
        IfcPositiveLengthMeasure2X3 _flangeThickness;
        IfcPositiveLengthMeasure2X3 _filletRadius;

        double IDimensionalEntity.GetX()
        {
            return OverallWidth.Value.Value;
        }
        double IDimensionalEntity.GetY()
        {
            return OverallDepth.Value.Value;
        }
        double IDimensionalEntity.GetZ()
        {
            return FlangeThickness.Value.Value;
        }
        double IDimensionalEntity.GetWidth()
        {
            return WebThickness.Value.Value;
        }
        double IDimensionalEntity.GetHeight()
        {
            return FilletRadius?.Value.Value ?? 0;
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 OverallWidth
        {
            get { return this._overallWidth; }
            set { this._overallWidth = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 OverallDepth
        {
            get { return this._overallDepth; }
            set { this._overallDepth = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 WebThickness
        {
            get { return this._webThickness; }
            set { this._webThickness = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 FlangeThickness
        {
            get { return this._flangeThickness; }
            set { this._flangeThickness = value; }
        }

        [EntityAttribute()]
        public IfcPositiveLengthMeasure2X3 FilletRadius
        {
            get { return this._filletRadius; }
            set { this._filletRadius = value; }
        }
    }
}
