using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcEnergyProperties definition.
    ///</summary>
    ///<remarks>
    /// The set of individual entity property definitions that are specific to the description of electrical entities.
    /// 
    ///  HISTORY : : Release IFC2x3.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcEnergyProperties : IfcPropertySetDefinition
    {
        /// <summary>
        /// The sequence of entities regarding the energy flow. If UKnown then the direction is derived from the element that receives this qualifying property containing element.
        /// </summary>
        private IfcEnergySequenceEnum? fdmf;
        /// <summary>
        /// The sequence of entities regarding the energy flow. If UKnown then the direction is derived from the element that receives this qualifying property containing element.
        /// </summary>
        [IfcPersistedProperty]
        public IfcEnergySequenceEnum? EnergySequence
        {
            get
            {
                return this.fdmf;
            }
            set
            {
                this.fdmf = value;
            }
        } 
        /// <summary>
        /// A user defined energy flow sequence.
        /// </summary>
        private IfcLabel fdmg;
        /// <summary>
        /// A user defined energy flow sequence.
        /// </summary>
        [IfcPersistedProperty]
        public IfcLabel UserDefinedEnergySequence
        {
            get
            {
                return this.fdmg;
            }
            set
            {
                this.fdmg = value;
            }
        } 
    }
}
