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
    /// The IfcProtectiveDeviceTrippingUnit is a unit used with protective devices to detect electrical faults, that is the passage of electrical currents under abnormal conditions. The tripping unit can be used to automatically open a switching device.
    ///  
    /// NOTE	A protective device may be either an individual entity, or it may be encapsulated within another flow controller such as a switching device. For consistency within the electrical distribution sub-network, electrical symbols have been used. It is therefore possible that a protective device may be represented in the model as a device. Therefore, care should be taken that a proper definition of service life is made to determine the application service life, since elements encapsulated within another flow controller such as a switching device should have the same intended service life.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceTrippingUnit : IfcDistributionControlElement
    {
        
        private System.Nullable<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType;

        /// <summary>
        /// The type code provides a complete set of predefined protective device types from which the type required may be set.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcProtectiveDeviceTrippingUnitTypeEnum> PredefinedType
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
