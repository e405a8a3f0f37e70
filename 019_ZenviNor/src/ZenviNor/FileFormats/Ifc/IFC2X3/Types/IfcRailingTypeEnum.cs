namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a railing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRailingTypeEnum
    {
        
        /// <summary>
        /// Default (0) is HANDRAIL.
        /// </summary>
        HANDRAIL = 0,
        
        GUARDRAIL = 1,
        
        BALUSTRADE = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
