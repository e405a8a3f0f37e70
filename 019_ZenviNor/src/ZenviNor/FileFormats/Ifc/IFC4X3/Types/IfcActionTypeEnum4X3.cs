namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    /// <summary>
    /// DEFINITION: Enumeration defining the type identifiers for a action (in accordance with ISO 13822(2010)).
    /// </summary>
    /// <remarks>
    /// Further possibilities:     ISO 13822
    ///                                 ISO 2394
    ///                                 EN 1990
    ///                         
    ///  No Replacement categories - no change for immediate mnemonics.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum IfcActionTypeEnum4X3
    {
        EXTRAORDINARY_A,
        PERMANENT_G,
        VARIABLE_Q,
        USERDEFINED,
        NOTDEFINED

    }
}
