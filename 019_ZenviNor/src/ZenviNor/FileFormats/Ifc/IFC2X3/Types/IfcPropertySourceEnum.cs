namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Enumerates the types of properities ether with respect to time or the source of information.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPropertySourceEnum
    {
        
        /// <summary>
        /// Default (0) is DESIGN; DESIGNMAXIMUM and DESIGNMINIMUM follow as 1 and 2.
        /// </summary>
        DESIGN = 0,
        
        DESIGNMAXIMUM = 1,
        
        DESIGNMINIMUM = 2,
        
        SIMULATED = 3,
        
        ASBUILT = 4,
        
        COMMISSIONING = 5,
        
        MEASURED = 6,
        
        /// <summary>
        /// USERDEFINED is 7, and the last value is NOTKNOWN (8), not NOTDEFINED.
        /// </summary>
        USERDEFINED = 7,
        
        NOTKNOWN = 8,
    }

}
