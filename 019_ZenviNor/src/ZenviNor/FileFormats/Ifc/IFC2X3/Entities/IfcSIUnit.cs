using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    //=== POST-MAPPING ===

    /// <summary>
    /// <para>
    /// Defines SIUnit  - definition from IFC2x3 schema:
    /// A named unit that consists of a unit name variation and SI prefix variations i.e. IfcSiUnit selects the particular SI unit and prefix.
    /// Only certain SI units will have both; however recognized SI units do not have to have prefixes.
    /// 
    /// <para>NOTE: This definition was taken from IFC2x3 documentation and it is provided for your convenience.</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSIUnit : IfcNamedUnit
    {
        #region Private Fields

        private IfcSIPrefix? __Prefix;
        private IfcSIUnitName? __Name;
        
        #endregion

        #region Public Properties

        private IfcSIPrefix? attr_Prefix
        {
            get
            {
                return this.__Prefix;
            }
            set
            {
                this.__Prefix = value;
            }
        }
        
        /// <summary>
        /// 
        /// That attribute "Prefix" selects the decimal prefix element that factors the unit, wherein empty indicates no prefix.
        /// 
        /// The allowable prefixes are defined in ISO 1000 and ISO 31-0. They are: EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO.
        /// HISTORY New attribute
        /// IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcSIPrefix? Prefix
        {
            get
            {
                return attr_Prefix;
            }
            set
            {
                attr_Prefix = value;
            }
        }
        
        private IfcSIUnitName? attr_Name
        {
            get
            {
                return this.__Name;
            }
            set
            {
                this.__Name = value;
            }
        }
        
        /// <summary>
        /// 
        /// That field identifies the kind of SI Unit, by selecting among the SI entities for units:
        /// • METRE - this is a length measure and is the length of the path traveled by light in vacuum during a time interval of 1/299792458 of a second;
        /// Potential confusion with US Survey Foot is possible.
        /// • SQUARE_METRE - An areal unit.
        /// • CUBIC_METRE - A volumetric unit
        /// • GRAM - a unit of mass; the Kilogram is the SI base unit of mass.
        /// • SECOND - the duration of 9 192 631 770 periods of the radiation corresponding to the transition between the two hyper fine levels of the ground state of the cesium 133 atom;
        /// • AMPERE - a current.
        /// • KELVIN - a measure of temperature for scientific temperature measurement.
        /// • MOLE - SI unit of amount of substance; its symbol is "mol.";
        /// • NEWTON - defined as the force exerting an acceleration of one Metre per second squared on a mass of one Kilogram;
        /// • HERTZ - unit of frequency defined as one event per second;
        /// • JOULE - A measure of energy.
        /// • LUMEN - Photometric unit of luminous flux.
        /// • SIEMENS - the electrical measurement of electrical conductance.
        /// • VOLT - the electrical measure of electrical pressure and electromotive force.
        /// • WATT - the rate of power produced by work: Joules per second.
        /// • OHM - the electrical measurement of electrical resistance.
        /// • WEBER - the measurement of magnetic flux.
        /// • TESLA - the unit of magnetic flux density.
        /// • RADIAN - the SI unit of angular measure. HISTORY New attribute IAI: Not defined.
        /// </summary>
        [IfcAttribute]
        public IfcSIUnitName? Name
        {
            get
            {
                return attr_Name;
            }
            set
            {
                attr_Name = value;
            }
        }
        
        #endregion

        #region POST-MAPPING

        #endregion
    }
}
