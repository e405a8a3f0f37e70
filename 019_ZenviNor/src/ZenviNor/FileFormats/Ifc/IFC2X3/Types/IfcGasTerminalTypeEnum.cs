namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a gas terminal (source or sink).
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcGasTerminalTypeEnum
    {
        
        /// <summary>
        /// Default (0) is GASAPPLIANCE, and renumbering members would change any stored integer
        /// value.
        /// </summary>
        GASAPPLIANCE = 0,
        
        GASBOOSTER = 1,
        
        GASBURNER = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4, after the three named terminal kinds.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
