namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined operation of a permeable covering.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPermeableCoveringOperationEnum
    {
        
        /// <summary>
        /// Default (0) is GRILL; the named kinds are alphabetical.
        /// </summary>
        GRILL = 0,
        
        LOUVER = 1,
        
        SCREEN = 2,
        
        /// <summary>
        /// USERDEFINED is 3 and NOTDEFINED is 4.
        /// </summary>
        USERDEFINED = 3,
        
        NOTDEFINED = 4,
    }

}
