using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricApplianceType</strong> 
    /// <para>
    /// The IfcElectricAppliance is a device that utilizes electric power as the principal source for conversion to heat, work, light, or other electrical services or requirements. The user may specify any more refined type of appliance, including user defined. The IfcElectricApplianceType defines the occurrence of an IfcElectricAppliance.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricApplianceType
    /// 	 SUBTYPE OF (IfcFlowTerminalType);
    /// 	PredefinedType : IfcElectricApplianceTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectricappliancetype.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricApplianceType4X3 : IfcFlowTerminalType4X3   {
        private Nullable<IfcElectricApplianceTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of an electric appliance which shall be used if subtype IfcElectricAppliance is used for the given element.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : IfcElectricApplianceTypeEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcElectricApplianceTypeEnum4X3> PredefinedType {
            get {
                return this.predefinedType;
            }
            
            set {
                this.predefinedType = value;
            }
        }
    }
}
