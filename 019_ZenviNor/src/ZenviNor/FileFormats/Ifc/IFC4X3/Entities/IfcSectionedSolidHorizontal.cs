using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>A sectioned solid whose cross sections are positioned along the directrix by linear placements.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionedSolidHorizontal : IfcSectionedSolid
    {

        #region Common Members
        #region Attributes
        private IfcCollection<IfcAxis2PlacementLinear> crossSectionPositions;
        /// <summary>
        /// Positions of the cross sections along the directrix.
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
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
