using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System; 
using System.CodeDom.Compiler;
using System.Numerics; 
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// Implementation of IFC4X3 Entity  <strong>IfcElectricDistributionBoardType</strong> 
    /// <para>
    /// The IfcElectricDistributionBoardType defines an electric distribution board occurrence.  It is distribution board as a physically tangible element, whose position in the electrical network is specified using IfcRelConnectsPortToElement, or IfcRelConnectsElements.  It has ports for incoming and outgoing power lines. It has also an optional predefined type.
    /// </para>
    /// <para>
    /// EXPRESS Specification. 
    /// <code>
    /// ENTITY IfcElectricDistributionBoardType
    /// 	 SUBTYPE OF (IfcFlowControllerType);
    /// 	PredefinedType : IfcElectricDistributionBoardTypeEnum;
    /// END_ENTITY;
    /// </code>
    /// </para>
    /// <para>
    /// HTML Link: http://www.buildingsmart-tech.org/ifc/IFC4_3/final/HTML/link/ifcelectricdistributionboardtype.htm 
    /// </para>
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcElectricDistributionBoardType4X3 : IfcFlowControllerType4X3   {
        private Nullable<IfcElectricDistributionBoardTypeEnum4X3> predefinedType;
        
        /// <summary>
        /// Get\Sets Implementation of IFC4X3 Entity Attribute <strong>PredefinedType</strong> 
        /// <para>
        /// Identifies the predefined types of a distribution board from which the type required may be set.
        /// </para>
        /// <para>
        /// EXPRESS Specification. 
        /// <code>
        /// PredefinedType : IfcElectricDistributionBoardTypeEnum;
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
