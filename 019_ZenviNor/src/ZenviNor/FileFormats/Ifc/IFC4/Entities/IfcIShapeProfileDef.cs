using ZenviNor.FileFormats.Ifc.IfcToolBox.BasicTypes;
using ZenviNor.FileFormats.Ifc.MemoryManagment;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // This code was generated using the IfcDataModelGenerator 
    // Any changes made to this file will be lost if the code is regenerated. 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcIShapeProfileDef : IfcParameterizedProfileDef, IIfcIShapeProfileDef, IIfcProfileShape, IIfcProfileSource, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure _overallWidth;
        private IfcPositiveLengthMeasure _overallDepth;
        private IfcPositiveLengthMeasure _webThickness;
        private IfcPositiveLengthMeasure _flangeThickness;
        private IfcNonNegativeLengthMeasure _filletRadius;
        private IfcNonNegativeLengthMeasure _flangeEdgeRadius;
        private IfcPlaneAngleMeasure _flangeSlope;

        double IIfcIShapeProfileDef.GetOverallWidth()
        {
            return OverallWidth.Value.Value;
        }

        double IIfcIShapeProfileDef.GetOverallDepth()
        {
            return OverallDepth.Value.Value;
        }

        double IIfcIShapeProfileDef.GetFlangeThickness()
        {
            return FlangeThickness.Value.Value;
        }

        double IIfcIShapeProfileDef.GetWebThickness()
        {
            return WebThickness.Value.Value;
        }

        double IIfcIShapeProfileDef.GetFilletRadius()
        {
            return FilletRadius != null ? FilletRadius.Value.Value : 0;
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure OverallWidth
        {
            get
            {
                return _overallWidth;
            }
            set
            {
                _overallWidth = value;
            }
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure OverallDepth
        {
            get
            {
                return _overallDepth;
            }
            set
            {
                _overallDepth = value;
            }
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure WebThickness
        {
            get
            {
                return _webThickness;
            }
            set
            {
                _webThickness = value;
            }
        }

        [IfcAttribute]
        public IfcPositiveLengthMeasure FlangeThickness
        {
            get
            {
                return _flangeThickness;
            }
            set
            {
                _flangeThickness = value;
            }
        }

        [IfcAttribute]
        public IfcNonNegativeLengthMeasure FilletRadius
        {
            get
            {
                return _filletRadius;
            }
            set
            {
                _filletRadius = value;
            }
        }

        [IfcAttribute]
        public IfcNonNegativeLengthMeasure FlangeEdgeRadius
        {
            get
            {
                return _flangeEdgeRadius;
            }
            set
            {
                _flangeEdgeRadius = value;
            }
        }

        [IfcAttribute]
        public IfcPlaneAngleMeasure FlangeSlope
        {
            get
            {
                return _flangeSlope;
            }
            set
            {
                _flangeSlope = value;
            }
        }
    }
}
