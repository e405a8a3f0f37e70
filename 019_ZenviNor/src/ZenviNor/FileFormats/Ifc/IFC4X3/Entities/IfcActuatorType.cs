namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;The ACTUATORTYPE is a pre-defined ACTUATOR that manipulates the final control element like an pneumatic or electric motor or actuator (physical manipulation of the final control element) by linear or rotational input.&lt;/p&gt;&lt;img src="../../figures/IfcActuatorType.png" width="359" alt="figures/IfcActuatorType.png"&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActuatorType : IfcDistributionControlElementType
    {
        private IfcActuatorTypeEnum? predefinedType;

        /// <summary>Standard values for ACTUATORTYPE.&lt;br/&gt;In case of COMPOSITEACTUATOR the actuator consists of multiple parts, as specified by a pset (or several of those). The COMPOSITEACTUATOR or NOTDEFINED shall not be used with ElementType being set.</summary>
        [EntityAttribute]
        public IfcActuatorTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
}
