using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <p>Definition from IAI: IfcSectionReinforcementProperties define the reinforcing bars in a cross section; the section properties provide the cross section and its position along the member.</p>
    /// <p>HISTORY New entity in IFC4.</p>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSectionReinforcementProperties : IfcPreDefinedProperties
    {

        #region Common Members
        #region Attributes
        private IfcLengthMeasure longitudinalStartPosition;
        /// <summary>
        /// Longitudinal start position of reinforcement bars along a rod it is an absolute value.
        /// </summary>
        [zkb]
        public IfcLengthMeasure LongitudinalStartPosition
        {
            get
            {
                return longitudinalStartPosition;
            }
            set
            {
                longitudinalStartPosition = value;
            }
        }
        private IfcLengthMeasure longitudinalEndPosition;
        /// <summary>
        /// Longitudinal end position of reinforcement bars along a rod, is an absolute value.
        /// </summary>
        [zkb]
        public IfcLengthMeasure LongitudinalEndPosition
        {
            get
            {
                return longitudinalEndPosition;
            }
            set
            {
                longitudinalEndPosition = value;
            }
        }
        private IfcLengthMeasure transversePosition;
        /// <summary>
        /// Transverse position of reinforcement bar in sectioned element, is an absolute value and it is the position
        /// relative to the related element.
        /// </summary>
        [zkb]
        public IfcLengthMeasure TransversePosition
        {
            get
            {
                return transversePosition;
            }
            set
            {
                transversePosition = value;
            }
        }
        private IfcReinforcingBarRoleEnum? reinforcementRole;
        /// <summary>
        /// Role of reinforcement for use of reinforcement bars, it mainly qualifies the type of reinforcement.
        /// </summary>
        [zkb]
        public IfcReinforcingBarRoleEnum? ReinforcementRole
        {
            get
            {
                return reinforcementRole;
            }
            set
            {
                reinforcementRole = value;
            }
        }
        private IfcSectionProperties sectionDefinition;
        /// <summary>
        /// Definition of the section in which the reinforcement bars belong.
        /// </summary>
        [zkb]
        public IfcSectionProperties SectionDefinition
        {
            get
            {
                return sectionDefinition;
            }
            set
            {
                sectionDefinition = value;
            }
        }
        private IfcCollection<IfcReinforcementBarProperties> crossSectionReinforcementDefinitions;
        /// <summary>
        /// Reinforcement definitions of in this cross section of member.
        /// </summary>
        [zkb]
        [yzj(fsyq = typeof(IfcReinforcementBarProperties))]
        public IfcCollection<IfcReinforcementBarProperties> CrossSectionReinforcementDefinitions
        {
            get
            {
                return crossSectionReinforcementDefinitions;
            }
            set
            {
                crossSectionReinforcementDefinitions = value;
            }
        }
        #endregion


        #region Functions
        #endregion
        #endregion
    }
}
