/*
 * Stores base costs and a base quantity shared by construction resource types, each in its own
 * field behind an unchecked property. The class is abstract, so only subclasses are instantiated.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcConstructionResourceType4X3 :IfcTypeResource4X3
    {

        /// <summary>
        /// The collection is created with the object, so the getter returns a non-null collection
        /// unless a caller has set it to null.
        /// </summary>
        private IfcCollection<IfcAppliedValue4X3> gczu = new IfcCollection<IfcAppliedValue4X3>(0, null);
        [EntityAttribute, TypeReference(TargetType = typeof(IfcAppliedValue4X3))]
        public new IfcCollection<IfcAppliedValue4X3> BaseCosts { get { return this.@gczu; } set { this.@gczu = value; } }
        private IfcPhysicalQuantity4X3 gczv;
        [EntityAttribute]
        public new IfcPhysicalQuantity4X3 BaseQuantity { get { return this.@gczv; } set { this.@gczv = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
