using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef
    {
        #region Attributes

        private IfcPositiveLengthMeasure bottomFlangeWidth;
        private IfcPositiveLengthMeasure overallDepth;
        private IfcPositiveLengthMeasure webThickness;
        private IfcPositiveLengthMeasure bottomFlangeThickness;
        private IfcNonNegativeLengthMeasure bottomFlangeFilletRadius;
        private IfcPositiveLengthMeasure topFlangeWidth;
        private IfcPositiveLengthMeasure topFlangeThickness;
        private IfcNonNegativeLengthMeasure topFlangeFilletRadius;
        private IfcNonNegativeLengthMeasure bottomFlangeEdgeRadius;
        private IfcPlaneAngleMeasure bottomFlangeSlope;
        private IfcNonNegativeLengthMeasure topFlangeEdgeRadius;
        private IfcPlaneAngleMeasure topFlangeSlope;
        #endregion


        #region IfcAsymmetricIShapeProfileDef

        /// <summary>
        /// Corresponds to IFC attribute BottomFlangeWidth
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure BottomFlangeWidth
        {
            get { return bottomFlangeWidth; }
            set { bottomFlangeWidth = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute OverallDepth
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure OverallDepth
        {
            get { return overallDepth; }
            set { overallDepth = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute WebThickness
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure WebThickness
        {
            get { return webThickness; }
            set { webThickness = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute BottomFlangeThickness
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure BottomFlangeThickness
        {
            get { return bottomFlangeThickness; }
            set { bottomFlangeThickness = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute BottomFlangeFilletRadius
        /// </summary>
        [IfcAttribute]
        public IfcNonNegativeLengthMeasure BottomFlangeFilletRadius
        {
            get { return bottomFlangeFilletRadius; }
            set { bottomFlangeFilletRadius = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute TopFlangeWidth
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure TopFlangeWidth
        {
            get { return topFlangeWidth; }
            set { topFlangeWidth = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute TopFlangeThickness
        /// </summary>
        [IfcAttribute]
        public IfcPositiveLengthMeasure TopFlangeThickness
        {
            get { return topFlangeThickness; }
            set { topFlangeThickness = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute TopFlangeFilletRadius
        /// </summary>
        [IfcAttribute]
        public IfcNonNegativeLengthMeasure TopFlangeFilletRadius
        {
            get { return topFlangeFilletRadius; }
            set { topFlangeFilletRadius = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute BottomFlangeEdgeRadius
        /// </summary>
        [IfcAttribute]
        public IfcNonNegativeLengthMeasure BottomFlangeEdgeRadius
        {
            get { return bottomFlangeEdgeRadius; }
            set { bottomFlangeEdgeRadius = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute BottomFlangeSlope
        /// </summary>
        [IfcAttribute]
        public IfcPlaneAngleMeasure BottomFlangeSlope
        {
            get { return bottomFlangeSlope; }
            set { bottomFlangeSlope = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute TopFlangeEdgeRadius
        /// </summary>
        [IfcAttribute]
        public IfcNonNegativeLengthMeasure TopFlangeEdgeRadius
        {
            get { return topFlangeEdgeRadius; }
            set { topFlangeEdgeRadius = value; }
        }

        /// <summary>
        /// Corresponds to IFC attribute TopFlangeSlope
        /// </summary>
        [IfcAttribute]
        public IfcPlaneAngleMeasure TopFlangeSlope
        {
            get { return topFlangeSlope; }
            set { topFlangeSlope = value; }
        }

        #endregion
    }

}
