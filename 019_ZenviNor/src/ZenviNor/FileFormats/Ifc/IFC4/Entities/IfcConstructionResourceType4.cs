using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// The construction resource type defines the quantity and cost associated with a construction resource type.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcConstructionResourceType4: IfcTypeResource4
    {
        /// <summary>
        /// The list of applied costs associated with this construction resource type.
        /// </summary>
        private IfcCollection<IfcAppliedValue4> baseCosts;

        /// <summary>
        /// The base quantity associated with this construction resource type.
        /// </summary>
        private IfcPhysicalQuantity4 baseQuantity;

        [EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcAppliedValue4))]
        public IfcCollection<IfcAppliedValue4> BaseCosts { get => baseCosts; set { baseCosts = value;} }

        [EntityAttributeAttribute]
        public IfcPhysicalQuantity4 BaseQuantity { get => baseQuantity; set { baseQuantity = value;} }
    }
}
