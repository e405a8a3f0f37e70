using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricAppliance</strong> 
    /// <para>
    /// The IfcElectricAppliance is a device that utilizes electric power as the principal source for conversion to heat, work, light, or other electrical services or requirements. The user may specify any more refined type of appliance, including user defined.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricAppliance
    /// 	 SUBTYPE OF (IfcFlowTerminal);
    /// 	PredefinedType : OPTIONAL IfcElectricApplianceTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectricappliance.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricAppliance4X3 : IfcFlowTerminal4X3   {
        private Nullable<IfcElectricApplianceTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of an electric appliance element from which the type required may be set.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : OPTIONAL IfcElectricApplianceTypeEnum;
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
