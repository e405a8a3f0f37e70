namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Specifies null style values for fonts in a tyep faec. A null style value means that no new style overrides are specified by this type face.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcNullStyle
    {
        
        /// <summary>
        /// NULL is the only member and value 0, so every value of this type is NULL.
        /// </summary>
        NULL = 0,
    }

}
