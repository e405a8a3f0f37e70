using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralMember represents the basic element type for structural member objects. Its representation may include curves, surfaces, and point positions.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class  IfcStructuralMember4 : IfcStructuralItem4
    {
        /// <summary>
        /// True only when this member is the relating member of the given connection relation; a
        /// null relating member gives false. The relation itself must not be null.
        /// </summary>
        private bool HasBoundaryConditions (IfcRelConnectsStructuralMember4 relatesTo)
        {
            return null != relatesTo.RelatingStructuralMember && relatesTo.RelatingStructuralMember.Equals(this);
        }

    }
}
