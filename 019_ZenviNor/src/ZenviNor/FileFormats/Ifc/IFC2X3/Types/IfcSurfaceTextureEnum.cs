namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Surface texture maps for Rendering processing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSurfaceTextureEnum
    {
        
        /// <summary>
        /// Default (0) is BUMP; the map kinds 0 to 7 are alphabetical.
        /// </summary>
        BUMP = 0,
        
        OPACITY = 1,
        
        REFLECTION = 2,
        
        SELFILLUMINATION = 3,
        
        SHININESS = 4,
        
        SPECULAR = 5,
        
        TEXTURE = 6,
        
        TRANSPARENCYMAP = 7,
        
        /// <summary>
        /// NOTDEFINED is 8; this list has no USERDEFINED member.
        /// </summary>
        NOTDEFINED = 8,
    }

}
