using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
    {
        private IfcPositiveLengthMeasure _bottomFlangeWidth;
        private IfcPositiveLengthMeasure _overallDepth;
        private IfcPositiveLengthMeasure _webThickness;
        private IfcPositiveLengthMeasure _bottomFlangeThickness;
        private IfcNonNegativeLengthMeasure _bottomFlangeFilletRadius;
        private IfcPositiveLengthMeasure _topFlangeWidth;
        private IfcPositiveLengthMeasure _topFlangeThickness;
        private IfcNonNegativeLengthMeasure _topFlangeFilletRadius;
        private IfcNonNegativeLengthMeasure _bottomFlangeEdgeRadius;
        private IfcPlaneAngleMeasure _bottomFlangeSlope;
        private IfcNonNegativeLengthMeasure _topFlangeEdgeRadius;
        private IfcPlaneAngleMeasure _topFlangeSlope;

        [LateLoader]
        public IfcPositiveLengthMeasure BottomFlangeWidth
        {
            get => _bottomFlangeWidth;
            set => _bottomFlangeWidth = value;
        }

        [LateLoader]
        public IfcPositiveLengthMeasure OverallDepth
        {
            get => _overallDepth;
            set => _overallDepth = value;
        }

        [LateLoader]
        public IfcPositiveLengthMeasure WebThickness
        {
            get => _webThickness;
            set => _webThickness = value;
        }

        [LateLoader]
        public IfcPositiveLengthMeasure BottomFlangeThickness
        {
            get => _bottomFlangeThickness;
            set => _bottomFlangeThickness = value;
        }

        [LateLoader]
        public IfcNonNegativeLengthMeasure BottomFlangeFilletRadius
        {
            get => _bottomFlangeFilletRadius;
            set => _bottomFlangeFilletRadius = value;
        }

        [LateLoader]
        public IfcPositiveLengthMeasure TopFlangeWidth
        {
            get => _topFlangeWidth;
            set => _topFlangeWidth = value;
        }

        [LateLoader]
        public IfcPositiveLengthMeasure TopFlangeThickness
        {
            get => _topFlangeThickness;
            set => _topFlangeThickness = value;
        }

        [LateLoader]
        public IfcNonNegativeLengthMeasure TopFlangeFilletRadius
        {
            get => _topFlangeFilletRadius;
            set => _topFlangeFilletRadius = value;
        }

        [LateLoader]
        public IfcNonNegativeLengthMeasure BottomFlangeEdgeRadius
        {
            get => _bottomFlangeEdgeRadius;
            set => _bottomFlangeEdgeRadius = value;
        }

        [LateLoader]
        public IfcPlaneAngleMeasure BottomFlangeSlope
        {
            get => _bottomFlangeSlope;
            set => _bottomFlangeSlope = value;
        }

        [LateLoader]
        public IfcNonNegativeLengthMeasure TopFlangeEdgeRadius
        {
            get => _topFlangeEdgeRadius;
            set => _topFlangeEdgeRadius = value;
        }

        [LateLoader]
        public IfcPlaneAngleMeasure TopFlangeSlope
        {
            get => _topFlangeSlope;
            set => _topFlangeSlope = value;
        }
    }
}
