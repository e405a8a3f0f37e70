namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a space from which the type required may be set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSpaceTypeEnum
    {
        
        /// <summary>
        /// Only the two fallback values exist, so the default (0) is USERDEFINED.
        /// </summary>
        USERDEFINED = 0,
        
        /// <summary>
        /// NOTDEFINED is 1 here, unlike the higher values it has in longer lists.
        /// </summary>
        NOTDEFINED = 1,
    }

}
