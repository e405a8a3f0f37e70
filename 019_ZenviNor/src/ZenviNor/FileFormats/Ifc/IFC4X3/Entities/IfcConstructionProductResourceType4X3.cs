/*
 * Holds an optional construction-product type code for a resource type in one field, exposed
 * through a read-write property with no validation.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionProductResourceType4X3 :IfcConstructionResourceType4X3
    {

        private Nullable<IFC4X3.Types.IfcConstructionProductResourceTypeEnum4X3> gczq;
        /// <summary>
        /// Declared with new, so it hides rather than overrides any inherited PredefinedType, and a
        /// read through a base-typed reference does not reach this field.
        /// </summary>
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcConstructionProductResourceTypeEnum4X3> PredefinedType { get { return this.@gczq; } set { this.@gczq = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
