namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a stack terminal.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStackTerminalTypeEnum
    {
        
        /// <summary>
        /// Default (0) is BIRDCAGE.
        /// </summary>
        BIRDCAGE = 0,
        
        COWL = 1,
        
        RAINWATERHOPPER = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
