/*
 * Stores three attributes shared by construction resources: usage timing, a collection of base
 * costs and a base quantity. Each sits in its own field behind a property that does no checks. The
 * class is abstract, so only subclasses are instantiated.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false), System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcConstructionResource4X3 :IfcResource4X3
    {

        private IfcResourceTime4X3 gczr;
        /// <summary>
        /// Declared with new, so a read through a base-typed reference does not reach this field.
        /// </summary>
        [EntityAttribute]
        public new IfcResourceTime4X3 Usage { get { return this.@gczr; } set { this.@gczr = value; } }
        /// <summary>
        /// The collection is created with the object, so BaseCosts is non-null until a caller
        /// assigns null through the setter. Code that reads it after an assignment must allow for
        /// null.
        /// </summary>
        private IfcCollection<IfcAppliedValue4X3> gczs = new IfcCollection<IfcAppliedValue4X3>(0, null);
        [EntityAttribute, TypeReference(TargetType = typeof(IfcAppliedValue4X3))]
        public new IfcCollection<IfcAppliedValue4X3> BaseCosts { get { return this.@gczs; } set { this.@gczs = value; } }
        private IfcPhysicalQuantity4X3 gczt;
        [EntityAttribute]
        public new IfcPhysicalQuantity4X3 BaseQuantity { get { return this.@gczt; } set { this.@gczt = value; } }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
