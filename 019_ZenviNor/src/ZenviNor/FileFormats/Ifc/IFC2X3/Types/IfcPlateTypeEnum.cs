namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a plate element being either a curtain panel or a simple plate.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPlateTypeEnum
    {
        
        /// <summary>
        /// Default (0) is CURTAIN_PANEL; SHEET (1) is the simple plate.
        /// </summary>
        CURTAIN_PANEL = 0,
        
        SHEET = 1,
        
        /// <summary>
        /// USERDEFINED is 2 and NOTDEFINED is 3.
        /// </summary>
        USERDEFINED = 2,
        
        NOTDEFINED = 3,
    }

}
