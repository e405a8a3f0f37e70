/*
 * Holds an optional cooling-tower type code for a tower type in one field behind a read-write
 * property with no validation.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCoolingTowerType4X3 :IfcEnergyConversionDeviceType4X3
    {

        /// <summary>
        /// Null means unset; declared with new, so a base-typed reference does not reach this
        /// field.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcCoolingTowerTypeEnum4X3> gday;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcCoolingTowerTypeEnum4X3> PredefinedType { get { return this.@gday; } set { this.@gday = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
