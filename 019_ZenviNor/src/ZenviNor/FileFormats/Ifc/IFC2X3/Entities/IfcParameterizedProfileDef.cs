using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A profile definition containing a set of parameters. 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: This class defines parametric cross section profile definitions that may be used in IfcExtrudedAreaSolid.SweptArea.
    /// </para>
    /// <para>
    /// NOTE the three main cross section profiles (I-shape, L-shape and T-shape) are defined as equal leg or equal flange. New entities for unequal leg/unequal flanged ishape, L-shape and T-shape will be added in the next release.
    /// </para>
    /// <para>
    /// HISTORY New entity in IFC Release 1.5
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcParameterizedProfileDef : IfcProfileDef, IAspectPosition2D, IAspectLocatable, IIfcEntity, IDrawingEntity
    {
        double IAspectPosition2D.X => this.Position.Location.Coordinates[0].Value;

        double IAspectPosition2D.Y => this.Position.Location.Coordinates[1].Value;
        private IfcAxis2Placement2D position;

        /// <summary>
        /// <para>
        /// Definition from IAI: Two- dimensional placement of the profile with respect to the local or object coordinate system. 
        /// </para>
        /// <para>
        /// HISTORY Add 2.0 The Position shall NOT be used, if the SweptArea defines an SurfaceOfRevolution. 
        /// </para><para>
        /// HISTORY Add 2.0 Change Note: The position attribute is now mandatory 
        /// </para>
        /// </summary>
        [zkb]
        public IfcAxis2Placement2D Position
        {
            get { return this.position; }
            set { this.position = value; }
        }

    }

}
