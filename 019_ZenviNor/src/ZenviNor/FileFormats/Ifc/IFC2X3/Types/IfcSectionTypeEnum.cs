namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a section element from which the type required may be set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSectionTypeEnum
    {
        
        /// <summary>
        /// There are two values only, so the 0 default is UNIFORM.
        /// </summary>
        UNIFORM = 0,
        
        TAPERED = 1,
    }

}
