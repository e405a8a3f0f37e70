namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Used for the lists of SI units to be specified for primary and secondary units. 
    /// </summary>
    /// <remarks>
    /// HISTORY&#160;New type in IFC1.5</p>
    /// 
    /// NOTE&#160;&#160;&#160;&#160;&#160;&#160;&#160;The SI units are translated into US units and the derived units are translated into their primary units (as given in the first paragraph).
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSIUnitName
    {
        
        /// <summary>
        /// Values are alphabetical list positions, not a unit system's own order: METRE is 15 and
        /// SECOND is 21.
        /// </summary>
        AMPERE = 0,
        
        BECQUEREL = 1,
        
        CANDELA = 2,
        
        COULOMB = 3,
        
        /// <summary>
        /// CUBIC_METRE (4) and SQUARE_METRE (24) are units in their own right, not METRE with a
        /// power.
        /// </summary>
        CUBIC_METRE = 4,
        
        DEGREE_CELSIUS = 5,
        
        FARAD = 6,
        
        /// <summary>
        /// The mass unit here is GRAM (7), so kilograms need the KILO prefix from IfcSIPrefix.
        /// </summary>
        GRAM = 7,
        
        GRAY = 8,
        
        HENRY = 9,
        
        HERTZ = 10,
        
        JOULE = 11,
        
        KELVIN = 12,
        
        LUMEN = 13,
        
        LUX = 14,
        
        METRE = 15,
        
        MOLE = 16,
        
        NEWTON = 17,
        
        OHM = 18,
        
        PASCAL = 19,
        
        RADIAN = 20,
        
        SECOND = 21,
        
        SIEMENS = 22,
        
        SIEVERT = 23,
        
        SQUARE_METRE = 24,
        
        STERADIAN = 25,
        
        TESLA = 26,
        
        VOLT = 27,
        
        WATT = 28,
        
        /// <summary>
        /// WEBER (29) is last; there is no NOTDEFINED or USERDEFINED member.
        /// </summary>
        WEBER = 29,
    }

}
