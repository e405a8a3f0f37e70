using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricFlowStorageDevice</strong> 
    /// <para>
    /// A storage device that uses electric energy intake
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricFlowStorageDevice
    /// 	 SUBTYPE OF (IfcFlowStorageDevice);
    /// 	PredefinedType : OPTIONAL IfcElectricFlowStorageDeviceTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectricflowstoragedevice.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricFlowStorageDevice4X3 : IfcFlowStorageDevice4X3   {
        private Nullable<IfcElectricFlowStorageDeviceTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of an electric flow storage device from which the required type may be set.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : OPTIONAL IfcElectricFlowStorageDeviceTypeEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcElectricFlowStorageDeviceTypeEnum4X3> PredefinedType {
            get {
                return this.predefinedType;
            }
            
            set {
                this.predefinedType = value;
            }
        }
    }
}
