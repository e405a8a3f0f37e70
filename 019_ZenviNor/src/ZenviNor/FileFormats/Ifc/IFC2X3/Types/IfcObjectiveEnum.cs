namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a Objective item from which the type required may be set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcObjectiveEnum
    {
        
        /// <summary>
        /// Default (0) is CODECOMPLIANCE; the named kinds 0 to 5 are in alphabetical order.
        /// </summary>
        CODECOMPLIANCE = 0,
        
        DESIGNINTENT = 1,
        
        HEALTHANDSAFETY = 2,
        
        REQUIREMENT = 3,
        
        SPECIFICATION = 4,
        
        TRIGGERCONDITION = 5,
        
        /// <summary>
        /// USERDEFINED (6) and NOTDEFINED (7) stay last.
        /// </summary>
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
