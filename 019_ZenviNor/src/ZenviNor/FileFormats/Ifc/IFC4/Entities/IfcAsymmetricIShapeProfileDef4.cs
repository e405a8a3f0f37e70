namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;

    /// <summary>
    /// Implementation of IFC4 entity: IfcAsymmetricIShapeProfileDef
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAsymmetricIShapeProfileDef4 : IfcParameterizedProfileDef4
    {
        private IfcPositiveLengthMeasure4 bottomFlangeWidth;
        /// <summary>
        /// Overall width of the bottom flange of the I-beam (parallel with X axis). 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 BottomFlangeWidth
        {
            get { return bottomFlangeWidth; }
            set { bottomFlangeWidth = value; }
        }

        private IfcPositiveLengthMeasure4 overallDepth;
        /// <summary>
        /// Overall depth of the I-beam (parallel with Y axis). 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 OverallDepth
        {
            get { return overallDepth; }
            set { overallDepth = value; }
        }

        private IfcPositiveLengthMeasure4 webThickness;
        /// <summary>
        /// Thickness of the web measured parallel with the X axis. 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 WebThickness
        {
            get { return webThickness; }
            set { webThickness = value; }
        }

        private IfcPositiveLengthMeasure4 bottomFlangeThickness;
        /// <summary>
        /// Flange thickness of bottom flange measured parallel with the Y axis. 
        /// 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 BottomFlangeThickness
        {
            get { return bottomFlangeThickness; }
            set { bottomFlangeThickness = value; }
        }

        private IfcNonNegativeLengthMeasure4 bottomFlangeFilletRadius;
        /// <summary>
        /// Fillet radius of the root of the web of the bottom flange measured parallel to the centre plane of the web (XY-plane). 
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 BottomFlangeFilletRadius
        {
            get { return bottomFlangeFilletRadius; }
            set { bottomFlangeFilletRadius = value; }
        }

        private IfcPositiveLengthMeasure4 topFlangeWidth;
        /// <summary>
        /// Overall width of the top flange of the I-beam (parallel with X axis). 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 TopFlangeWidth
        {
            get { return topFlangeWidth; }
            set { topFlangeWidth = value; }
        }

        private IfcPositiveLengthMeasure4 topFlangeThickness;
        /// <summary>
        /// Flange thickness of top flange measured parallel with the Y axis. 
        /// 
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 TopFlangeThickness
        {
            get { return topFlangeThickness; }
            set { topFlangeThickness = value; }
        }

        private IfcNonNegativeLengthMeasure4 topFlangeFilletRadius;
        /// <summary>
        /// Fillet radius of the root of the web of the top flange measured parallel to the centre plane of the web (XY-plane), it shall be geq 0.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 TopFlangeFilletRadius
        {
            get { return topFlangeFilletRadius; }
            set { topFlangeFilletRadius = value; }
        }

        private IfcNonNegativeLengthMeasure4 bottomFlangeEdgeRadius;
        /// <summary>
        /// Radius of the rounding of the outer edge of the bottom flange, measured in a direction perpendicular to the outer face of the bottom flange, it shall be geq 0.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 BottomFlangeEdgeRadius
        {
            get { return bottomFlangeEdgeRadius; }
            set { bottomFlangeEdgeRadius = value; }
        }

        private IfcPlaneAngleMeasure4 bottomFlangeSlope;
        /// <summary>
        /// Slope of the bottom flange, it is defined as the angle between the outer surface of the bottom flange and a plane normal to the web. The slope is positive if the flange rises from the web to the flange tip. 
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 BottomFlangeSlope
        {
            get { return bottomFlangeSlope; }
            set { bottomFlangeSlope = value; }
        }

        private IfcNonNegativeLengthMeasure4 topFlangeEdgeRadius;
        /// <summary>
        /// Radius of the rounding of the outer edge of the top flange, measured in a direction perpendicular to the outer face of the top flange, it shall be geq 0.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 TopFlangeEdgeRadius
        {
            get { return topFlangeEdgeRadius; }
            set { topFlangeEdgeRadius = value; }
        }

        private IfcPlaneAngleMeasure4 topFlangeSlope;
        /// <summary>
        /// Slope of the top flange, it is defined as the angle between the outer surface of the top flange and a plane normal to the web. The slope is positive if the flange rises from the web to the flange tip. 
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 TopFlangeSlope
        {
            get { return topFlangeSlope; }
            set { topFlangeSlope = value; }
        }
        
        
    }
}
