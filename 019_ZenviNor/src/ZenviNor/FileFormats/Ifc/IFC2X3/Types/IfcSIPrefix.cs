namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Used for the lists of SI units to be specified for primary and secondary length units. If the value is not equal to NULL or OMITTED, then the unit derived from the base unit, as specified by the SIUnitName, is multiplied with the corresponding factor.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSIPrefix
    {
        
        /// <summary>
        /// Values are list positions, not powers of ten: KILO is 5, not 3. The default (0) is EXA.
        /// </summary>
        EXA = 0,
        
        PETA = 1,
        
        TERA = 2,
        
        GIGA = 3,
        
        MEGA = 4,
        
        KILO = 5,
        
        HECTO = 6,
        
        DECA = 7,
        
        /// <summary>
        /// The sub-unit prefixes start at DECI (8) and run down in size to ATTO (15).
        /// </summary>
        DECI = 8,
        
        CENTI = 9,
        
        MILLI = 10,
        
        MICRO = 11,
        
        NANO = 12,
        
        PICO = 13,
        
        FEMTO = 14,
        
        /// <summary>
        /// There is no member for "no prefix"; that case cannot be held in this type.
        /// </summary>
        ATTO = 15,
    }

}
