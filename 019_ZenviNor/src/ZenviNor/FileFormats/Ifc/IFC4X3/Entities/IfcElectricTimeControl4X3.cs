using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricTimeControl</strong> 
    /// <para>
    /// An electric timer switch controls the electric flow according to time schedules.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricTimeControl
    /// 	 SUBTYPE OF (IfcFlowController);
    /// 	PredefinedType : OPTIONAL IfcElectricTimeControlTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectrictimecontrol.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricTimeControl4X3 : IfcFlowController4X3   {
        private Nullable<IfcElectricTimeControlTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of an electric timer switch from which the required type may be set.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : OPTIONAL IfcElectricTimeControlTypeEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcElectricTimeControlTypeEnum4X3> PredefinedType {
            get {
                return this.predefinedType;
            }
            
            set {
                this.predefinedType = value;
            }
        }
    }
}
