using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// The construction resource defines the applied cost and effort of the construction resource.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcConstructionResource4: IfcResource4
    {
        /// <summary>
        /// The usage time statement of the construction resource.
        /// </summary>
        private IfcResourceTime4 usage;

        /// <summary>
        /// The list of applied costs associated with this construction resource
        /// </summary>
        private IfcCollection<IfcAppliedValue4> baseCosts;

        /// <summary>
        /// The base quantity associated with this construction resource.
        /// </summary>
        private IfcPhysicalQuantity4 baseQuantity;

        [EntityAttributeAttribute]
        public IfcResourceTime4 Usage { get => usage; set { usage = value;} }

        [EntityAttributeAttribute, TypeReference(TargetType = typeof(IfcAppliedValue4))]
        public IfcCollection<IfcAppliedValue4> BaseCosts { get => baseCosts; set { baseCosts = value;} }

        [EntityAttributeAttribute]
        public IfcPhysicalQuantity4 BaseQuantity { get => baseQuantity; set { baseQuantity = value;} }
    }
}
