namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: This type defines the different predefined types of junction boxes. 
    /// </summary>
    /// <remarks>
    /// NOTE &#160;&#160;&#160;&#160;&#160;&#160;&#160;No predefined type has been identified.
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcJunctionBoxTypeEnum
    {
        
        /// <summary>
        /// Only the two fallback values exist, so the default (0) here is USERDEFINED.
        /// </summary>
        USERDEFINED = 0,
        
        /// <summary>
        /// NOTDEFINED is 1 here, not the last of a longer list as in the other enums.
        /// </summary>
        NOTDEFINED = 1,
    }

}
