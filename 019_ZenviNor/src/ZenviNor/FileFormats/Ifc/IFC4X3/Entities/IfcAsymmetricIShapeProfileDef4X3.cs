using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// A parameterized I-shaped profile whose top and bottom flanges may differ.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcAsymmetricIShapeProfileDef4X3 : IfcParameterizedProfileDef4X3
    {
        #region Fields
        
        private IfcPositiveLengthMeasure4X3 _bottomFlangeWidth;
        private IfcPositiveLengthMeasure4X3 _overallDepth;
        private IfcPositiveLengthMeasure4X3 _webThickness;
        private IfcPositiveLengthMeasure4X3 _bottomFlangeThickness;
        private IfcNonNegativeLengthMeasure4X3 _bottomFlangeFilletRadius;
        private IfcPositiveLengthMeasure4X3 _topFlangeWidth;
        private IfcPositiveLengthMeasure4X3 _topFlangeThickness;
        private IfcNonNegativeLengthMeasure4X3 _topFlangeFilletRadius;
        private IfcNonNegativeLengthMeasure4X3 _bottomFlangeEdgeRadius;
        private IfcPlaneAngleMeasure4X3 _bottomFlangeSlope;
        private IfcNonNegativeLengthMeasure4X3 _topFlangeEdgeRadius;
        private IfcPlaneAngleMeasure4X3 _topFlangeSlope;
        #endregion
        #region Properties
        
        /// <summary>
        /// The overall width of the bottom flange.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 BottomFlangeWidth
        {
            get
            {
                return this._bottomFlangeWidth;
            }
            set
            {
                this._bottomFlangeWidth = value;
            }
        }
        
        /// <summary>
        /// The overall depth of the profile.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 OverallDepth
        {
            get
            {
                return this._overallDepth;
            }
            set
            {
                this._overallDepth = value;
            }
        }
        
        /// <summary>
        /// The web thickness.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 WebThickness
        {
            get
            {
                return this._webThickness;
            }
            set
            {
                this._webThickness = value;
            }
        }
        
        /// <summary>
        /// The thickness of the bottom flange
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 BottomFlangeThickness
        {
            get
            {
                return this._bottomFlangeThickness;
            }
            set
            {
                this._bottomFlangeThickness = value;
            }
        }
        
        /// <summary>
        /// The fillet radius at the web to bottom flange intersection.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4X3 BottomFlangeFilletRadius
        {
            get
            {
                return this._bottomFlangeFilletRadius;
            }
            set
            {
                this._bottomFlangeFilletRadius = value;
            }
        }
        
        /// <summary>
        /// The overall width of the top flange.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 TopFlangeWidth
        {
            get
            {
                return this._topFlangeWidth;
            }
            set
            {
                this._topFlangeWidth = value;
            }
        }
        
        /// <summary>
        /// The thickness of the top flange.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 TopFlangeThickness
        {
            get
            {
                return this._topFlangeThickness;
            }
            set
            {
                this._topFlangeThickness = value;
            }
        }
        
        /// <summary>
        /// The fillet radius at the web to top flange intersection.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4X3 TopFlangeFilletRadius
        {
            get
            {
                return this._topFlangeFilletRadius;
            }
            set
            {
                this._topFlangeFilletRadius = value;
            }
        }
        
        /// <summary>
        /// The edge radius of the bottom flange.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4X3 BottomFlangeEdgeRadius
        {
            get
            {
                return this._bottomFlangeEdgeRadius;
            }
            set
            {
                this._bottomFlangeEdgeRadius = value;
            }
        }
        
        /// <summary>
        /// The slope of the bottom flange.
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4X3 BottomFlangeSlope
        {
            get
            {
                return this._bottomFlangeSlope;
            }
            set
            {
                this._bottomFlangeSlope = value;
            }
        }
        
        /// <summary>
        /// The edge radius of the top flange.
        /// </summary>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4X3 TopFlangeEdgeRadius
        {
            get
            {
                return this._topFlangeEdgeRadius;
            }
            set
            {
                this._topFlangeEdgeRadius = value;
            }
        }
        
        /// <summary>
        /// The slope of the top flange.
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4X3 TopFlangeSlope
        {
            get
            {
                return this._topFlangeSlope;
            }
            set
            {
                this._topFlangeSlope = value;
            }
        }
        #endregion
    }
}
