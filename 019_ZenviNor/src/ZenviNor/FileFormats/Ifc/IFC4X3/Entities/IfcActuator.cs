namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;An actuator is a physical device that accepts an input signal, then acts on the final control element in accordance with the signal to change a condition. It is a converter of energy input to mechanical energy (output) to become part of a control loop for modifying the process conditions.&lt;/p&gt;&lt;p&gt;The actuator receives a various input (commonly pressure, electrical current, voltage or digital output), then interprets this output to further induce further conversion and output by operating the various control elements indirectly through supplementary sensor/controllers as part of the dynamic system.&lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcActuator : IfcDistributionControlElement
    {
        private IfcActuatorTypeEnum? predefinedType;

        /// <summary>Predefined generic types for an actuator that correspond to common assemblies of such types.&lt;br&gt;In case of COMPOSITEACTUATOR the actuator consists of multiple parts, as specified by a pset (or several of those). The COMPOSITEACTUATOR or NOTDEFINED shall not be used with ElementType being set.</summary>
        [EntityAttribute]
        public IfcActuatorTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
}
