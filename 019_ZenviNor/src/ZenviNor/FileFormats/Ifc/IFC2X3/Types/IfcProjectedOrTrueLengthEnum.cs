namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines the length of a member as either being the projected length,  vertical or horizontal, or being the true length, member length on its slope.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcProjectedOrTrueLengthEnum
    {
        
        /// <summary>
        /// There are two values and no NOTDEFINED member, so the 0 default is PROJECTED_LENGTH.
        /// </summary>
        PROJECTED_LENGTH = 0,
        
        TRUE_LENGTH = 1,
    }

}
