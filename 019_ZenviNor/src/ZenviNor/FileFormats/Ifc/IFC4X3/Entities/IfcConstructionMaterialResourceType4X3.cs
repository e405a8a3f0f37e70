/*
 * Holds an optional construction-material type code for a resource type in one field, exposed
 * through a read-write property that applies no checks.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionMaterialResourceType4X3 :IfcConstructionResourceType4X3
    {

        /// <summary>
        /// Null means no type code is set, and it stays null until a value is assigned.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcConstructionMaterialResourceTypeEnum4X3> gczo;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcConstructionMaterialResourceTypeEnum4X3> PredefinedType { get { return this.@gczo; } set { this.@gczo = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
