using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Defines a segment together with the transition code used to join it within a composite curve.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcSegment : IfcGeometricRepresentationItem
    {

        #region Common Members
        #region Attributes
        private IfcTransitionCode? transition;
        /// <summary>
        /// Identifies the type of transition from the point of placement (end) of the preceding segment to the start of this
        /// curve segment.
        /// </summary>
        [zkb]
        public IfcTransitionCode? Transition
        {
            get
            {
                return transition;
            }
            set
            {
                transition = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
