using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IFC4X3 spec: A sectioned surface is swept by defined cross sections along a defined directrix.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionedSurface : IfcSurface
    {

        #region Common Members
        #region Attributes
        private IfcCurve directrix;
        /// <summary>
        /// The directrix along which the sections are swept.
        /// </summary>
        [zkb]
        public IfcCurve Directrix
        {
            get
            {
                return directrix;
            }
            set
            {
                directrix = value;
            }
        }
        private IfcCollection<IfcAxis2PlacementLinear> crossSectionPositions;
        /// <summary>
        /// Positions of the cross sections on the directrix.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcAxis2PlacementLinear))]
        public IfcCollection<IfcAxis2PlacementLinear> CrossSectionPositions
        {
            get
            {
                return crossSectionPositions;
            }
            set
            {
                crossSectionPositions = value;
            }
        }
        private IfcCollection<IfcProfileDef> crossSections;
        /// <summary>
        /// Cross sections.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcProfileDef))]
        public IfcCollection<IfcProfileDef> CrossSections
        {
            get
            {
                return crossSections;
            }
            set
            {
                crossSections = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
