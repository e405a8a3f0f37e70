namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Specifies details of surface side within a presentation style with parent element being 3D presentation assignment.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSurfaceSide
    {
        
        /// <summary>
        /// Default (0) is POSITIVE; BOTH (2) is its own value, not POSITIVE and NEGATIVE combined.
        /// </summary>
        POSITIVE = 0,
        
        NEGATIVE = 1,
        
        BOTH = 2,
    }

}
