namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
    
    /// <summary>
    /// Entity class IfcConstructionResource2X3
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public abstract class IfcConstructionResource2X3 : IfcResource2X3
    {
        private IfcIdentifier2X3 resourceIdentifier;
        private IfcLabel2X3 resourceGroup;
        private IfcResourceConsumptionEnum2X3? resourceConsumption;
        private IfcMeasureWithUnit2X3 baseQuantity;

        /// <summary>
        /// The attribute class ResourceIdentifier
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier2X3 ResourceIdentifier
        {
            get
            {
                return resourceIdentifier;
            }
            set
            {
                resourceIdentifier = value;
            }
        }

        /// <summary>
        /// The attribute class ResourceGroup
        /// </summary>
        [EntityAttribute]
        public IfcLabel2X3 ResourceGroup
        {
            get
            {
                return resourceGroup;
            }
            set
            {
                resourceGroup = value;
            }
        }

        /// <summary>
        /// The attribute class ResourceConsumption
        /// </summary>
        [EntityAttribute]
        public IfcResourceConsumptionEnum2X3? ResourceConsumption
        {
            get
            {
                return resourceConsumption;
            }
            set
            {
                resourceConsumption = value;
            }
        }

        /// <summary>
        /// The attribute class BaseQuantity
        /// </summary>
        [EntityAttribute]
        public IfcMeasureWithUnit2X3 BaseQuantity
        {
            get
            {
                return baseQuantity;
            }
            set
            {
                baseQuantity = value;
            }
        }
    }
}
