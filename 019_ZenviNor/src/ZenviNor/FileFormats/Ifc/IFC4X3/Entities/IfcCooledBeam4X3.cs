/*
 * Holds an optional cooled-beam type code in one field behind a read-write property that applies
 * no checks.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCooledBeam4X3 :IfcEnergyConversionDevice4X3
    {

        /// <summary>
        /// Null means unset; declared with new, so a base-typed reference does not reach this
        /// field.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcCooledBeamTypeEnum4X3> gdav;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcCooledBeamTypeEnum4X3> PredefinedType { get { return this.@gdav; } set { this.@gdav = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
