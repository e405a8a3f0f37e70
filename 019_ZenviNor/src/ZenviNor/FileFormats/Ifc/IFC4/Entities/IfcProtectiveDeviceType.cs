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
    /// NOTE	A protective device is a device for interrupting the circuit under predetermined conditions. It can carry and break current under normal operating conditions. It may initiate and automatically perform an opening operation as a result of a fault condition or some other predetermined condition. It is not designed for frequent operation.
    /// NOTE	Circuit breaker, earth-leakage circuit breaker,  motor-protector, and residual current device are automatic control devices. A protective device may be either an individual entity. Alternatively, it may be encapsulated within another flow controller such as a switching device.
    /// NOTE	A protective device may be any distribution device such as a circuit breaker. However residual current devices are also triggered by the imbalance of the electrical supply not just a fault condition. A switch disconnector will also isolate but is not a protective device as such, neither is a fuse. Hence the need to provide additional types.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceType : IfcFlowControllerType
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
