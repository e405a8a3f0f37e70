/*
 * Holds an optional conveyor segment type code for a segment type in one field behind an unchecked
 * property.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConveyorSegmentType4X3 :IfcFlowSegmentType4X3
    {

        /// <summary>
        /// Null means unset; declared with new, so a base-typed reference does not reach this
        /// field.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcConveyorSegmentTypeEnum4X3> gdau;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcConveyorSegmentTypeEnum4X3> PredefinedType { get { return this.@gdau; } set { this.@gdau = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
