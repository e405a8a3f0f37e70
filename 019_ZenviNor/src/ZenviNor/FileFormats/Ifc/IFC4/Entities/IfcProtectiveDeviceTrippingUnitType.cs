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
    /// The IfcProtectiveDeviceTrippingUnitType defines a specific type of trip unit that may be used with a protective device to provide detention of electrical faults, that is detect the flow of abnormal, especially excess current. An alarm signal may be provided or the tripping unit used to initiate the interruption by a switching device.
    /// .
    /// </definition>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProtectiveDeviceTrippingUnitType : IfcDistributionControlElementType
    {
        
        private System.Nullable<IfcProtectiveDeviceTrippingUnitTypeEnum> predefinedType;

        /// <summary>
        /// Identifies the pre-defined types of protective device trip unit type from which the type required may be set.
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
