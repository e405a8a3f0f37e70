using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IFC4X3 spec: The IfcSectionedSpine is a spined sweep of cross sections along a IfcCompositeCurve, known as the spine curve. Cross sections are positioned at specific points along the spine curve. The swept solid is then formed by generating surfaces through the spine curve connecting all cross sections.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionedSpine : IfcGeometricRepresentationItem, ama, bzb, uui, IIfcEntity, IDrawingEntity
    {

        #region Common Members
        #region Attributes
        private IfcCompositeCurve spineCurve;
        /// <summary>
        /// Spine curve composed of curve segment functioning as spine curves along which the cross-sections are swept.
        /// </summary>
        [zkb]
        public IfcCompositeCurve SpineCurve
        {
            get
            {
                return spineCurve;
            }
            set
            {
                spineCurve = value;
            }
        }
        private IfcCollection<IfcProfileDef> crossSections;
        /// <summary>
        /// Set of profiles defining the cross sections.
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
        private IfcCollection<IfcAxis2Placement3D> crossSectionPositions;
        /// <summary>
        /// Set of 3D axis placements positioning the corresponding cross sections.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcAxis2Placement3D))]
        public IfcCollection<IfcAxis2Placement3D> CrossSectionPositions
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

        #region helper
        IfcCollection<ccn> ama.__nb269f3dfd233fd939ef10d55()
        {
            return CrossSections.Select<ccn>(a => a);
        }
        IfcCollection<qxh> ama.__n96b6cf498ae59e408eaf461b()
        {
            return CrossSectionPositions.Select<qxh>(a => a);
        }
        #endregion

        #region Functions
        #endregion
        #endregion
    }
}
