using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>A composite curve whose segments are defined relative to a base curve.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSegmentedReferenceCurve : IfcCompositeCurve
    {

        #region Common Members
        #region Attributes
        private IfcBoundedCurve baseCurve;
        /// <summary>
        /// Curve being segmented.
        /// </summary>
        [zkb]
        public IfcBoundedCurve BaseCurve
        {
            get
            {
                return baseCurve;
            }
            set
            {
                baseCurve = value;
            }
        }
        private IfcPlacement endPoint;
        /// <summary>
        /// Placement of the end point of the segmented reference curve.
        /// </summary>
        [zkb]
        public IfcPlacement EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                endPoint = value;
            }
        }
        #endregion
        #endregion

        #region Functions
        #endregion
    }
}
