using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricDistributionBoard</strong> 
    /// <para>
    /// The IfcElectricDistributionBoard is a unitary control element containing various devices such as switches, controllers, as well as terminations for the internal wiring of an electric circuit or ring. It is distribution board as a physical entity, whose position in the electrical network is specified using IfcRelConnectsPortToElement, or IfcRelConnectsElements. It has ports for incoming and outgoing power lines.
    /// </para>
    /// <para>
    /// It has also an optional predefined type.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricDistributionBoard
    /// 	 SUBTYPE OF (IfcFlowController);
    /// 	PredefinedType : OPTIONAL IfcElectricDistributionBoardTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectricdistributionboard.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricDistributionBoard4X3 : IfcFlowController4X3   {
        private Nullable<IfcElectricDistributionBoardTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of a distribution board from which the type required may be set.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : OPTIONAL IfcElectricDistributionBoardTypeEnum;
        /// </code>
        /// </para>
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcElectricDistributionBoardTypeEnum4X3> PredefinedType {
            get {
                return this.predefinedType;
            }
            
            set {
                this.predefinedType = value;
            }
        }
    }
}
