/*
 * Holds an optional construction-product type code for a construction resource in one field,
 * exposed through a read-write property that applies no checks.
 */
using System;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcConstructionProductResource4X3 :IfcConstructionResource4X3
    {

        /// <summary>
        /// Null means unset; the value is stored and returned exactly as given.
        /// </summary>
        private Nullable<IFC4X3.Types.IfcConstructionProductResourceTypeEnum4X3> gczp;
        [EntityAttribute]
        public new Nullable<IFC4X3.Types.IfcConstructionProductResourceTypeEnum4X3> PredefinedType { get { return this.@gczp; } set { this.@gczp = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
