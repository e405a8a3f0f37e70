/*
 * Holds an optional conveyor segment type code in one field behind a read-write property that
 * applies no checks.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConveyorSegment4X3 :IfcFlowSegment4X3
    {

        /// <summary>
        /// Null means unset; declared with new, so a base-typed reference does not reach this
        /// field.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcConveyorSegmentTypeEnum4X3> gdat;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcConveyorSegmentTypeEnum4X3> PredefinedType { get { return this.@gdat; } set { this.@gdat = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
