namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Specifies the lexical ordering of text, with values of LEFT, RIGHT, UP, and DOWN.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcTextPath
    {
        
        /// <summary>
        /// Default (0) is LEFT; there are four directions and no NOTDEFINED member.
        /// </summary>
        LEFT = 0,
        
        RIGHT = 1,
        
        UP = 2,
        
        DOWN = 3,
    }

}
