namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Model;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.CodeDom.Compiler;
    
    
    /// <remarks>
    /// HISTORY : New entity in IFC Release 2x2.
    /// </remarks>
    /// <definition>
    /// A protective device is used to isolate a distribution system so that power could be disconnected if an abnormal condition occurs.
    /// NOTE	Protective device is a device (other than a simple fuses) for interrupting the circuit under predetermined conditions; can carry and break current under normal operating conditions; may initiate and automatically perform an opening operation as a result of a fault condition or some other predetermined condition, but is not designed for frequent operation.
    /// NOTE	Protective devices including circuit breaker, earth-leakage circuit breaker and motor-protector are automatic control entities. A protective device may be either an individual entity, or it may be encapsulated within another flow controller such as a switching device.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDevice : IfcFlowController
    {
        
        private System.Nullable<IfcProtectiveDeviceTypeEnum> predefinedType;

        /// <summary>
        /// Identifies the predefined types of a protective device from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcProtectiveDeviceTypeEnum> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
