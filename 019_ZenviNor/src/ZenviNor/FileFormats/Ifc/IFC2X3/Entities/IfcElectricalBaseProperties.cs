using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElectricalBaseProperties definition.
    ///</summary>
    ///<remarks>
    /// The set of individual entity property definitions that are specific to the description of electrical entities.
    /// 
    ///  HISTORY : : Release IFC2x3.
    /// 
    /// #HIDECONTENT
    ///</remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcElectricalBaseProperties : IfcEnergyProperties
    {
        /// <summary>
        /// The type of electric current applied to the electrical entity.
        /// </summary>
        private IfcElectricCurrentEnum? fdla;
        /// <summary>
        /// The type of electric current applied to the electrical entity.
        /// </summary>
        [IfcPersistedProperty]
        public IfcElectricCurrentEnum? ElectricCurrentType
        {
            get
            {
                return this.fdla;
            }
            set
            {
                this.fdla = value;
            }
        } 
        /// <summary>
        /// Gets or sets the input voltage.
        /// </summary>
        /// <value>
        /// The input voltage.
        /// </value>
        private IfcElectricVoltageMeasure fdlb;
        /// <summary>
        /// The voltage level of the electrical entity (e.g. transformer/switch gear), i.e. the U-value in the electric formula U = I * R. It is of primary importance as input information for calculations.
        /// </summary>
        [IfcPersistedProperty]
        public IfcElectricVoltageMeasure InputVoltage
        {
            get
            {
                return this.fdlb;
            }
            set
            {
                this.fdlb = value;
            }
        } 
        /// <summary>
        /// Gets or sets the input frequency.
        /// </summary>
        /// <value>
        /// The input frequency.
        /// </value>
        private IfcFrequencyMeasure fdlc;
        /// <summary>
        /// The frequency of the supply current, measured in Hertz. For DC current, the value is 0 Hz. The frequency of the current running through the electrical entity.
        /// </summary>
        [IfcPersistedProperty]
        public IfcFrequencyMeasure InputFrequency
        {
            get
            {
                return this.fdlc;
            }
            set
            {
                this.fdlc = value;
            }
        } 
        /// <summary>
        /// Gets or sets the full load current.
        /// </summary>
        /// <value>
        /// The full load current.
        /// </value>
        private IfcElectricCurrentMeasure fdld;
        /// <summary>
        /// The rated (nominal) current controlled by the electrical entity. Measured in Ampere. The FullLoadCurrent determines with respect to the OverCurrentProtectionType (e.g. fuse rating) whether a contact for that electrical entity (e.g. outlet) may be used.
        /// </summary>
        [IfcPersistedProperty]
        public IfcElectricCurrentMeasure FullLoadCurrent
        {
            get
            {
                return this.fdld;
            }
            set
            {
                this.fdld = value;
            }
        } 
        /// <summary>
        /// Gets or sets the minimum circuit current.
        /// </summary>
        /// <value>
        /// The minimum circuit current.
        /// </value>
        private IfcElectricCurrentMeasure fdle;
        /// <summary>
        /// The total minimum current requirement of the circuit connected to it. Measured in Ampere
        /// </summary>
        [IfcPersistedProperty]
        public IfcElectricCurrentMeasure MinimumCircuitCurrent
        {
            get
            {
                return this.fdle;
            }
            set
            {
                this.fdle = value;
            }
        } 
        /// <summary>
        /// Gets or sets the maximum power input.
        /// </summary>
        /// <value>
        /// The maximum power input.
        /// </value>
        private IfcPowerMeasure fdlf;
        /// <summary>
        /// The maximum input of real electrical power as determined at the terminals of the electrical entity. Measured in Watt.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPowerMeasure MaximumPowerInput
        {
            get
            {
                return this.fdlf;
            }
            set
            {
                this.fdlf = value;
            }
        } 
        /// <summary>
        /// Gets or sets the rated power input.
        /// </summary>
        /// <value>
        /// The rated power input.
        /// </value>
        private IfcPowerMeasure fdlg;
        /// <summary>
        /// The rated (nominal) input of electrical power as determined at the terminals of the electrical entity. The RatedPowerInput determines with respect to OverCurrentProtectionType (e.g. fuse rating) whether a contact for an electrical entity (e.g. outlet) is permitted. Measured in Watt.
        /// </summary>
        [IfcPersistedProperty]
        public IfcPowerMeasure RatedPowerInput
        {
            get
            {
                return this.fdlg;
            }
            set
            {
                this.fdlg = value;
            }
        } 
        /// <summary>
        /// Gets or sets the input phase.
        /// </summary>
        /// <value>
        /// The input phase.
        /// </value>
        private long fdlh;
        /// <summary>
        /// The amount of electrical power phases (wires) that an electrical entity uses. The InputPhase is directly related with the PowerFactor property that is part of the physical quantities of the type IfcElectricalDeviceQuantities.
        /// </summary>
        [IfcPersistedProperty]
        public long InputPhase
        {
            get
            {
                return this.fdlh;
            }
            set
            {
                this.fdlh = value;
            }
        } 
    }
}
