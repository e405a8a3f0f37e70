namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines whether an object is deemed to act from internal or external.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcInternalOrExternalEnum
    {
        
        /// <summary>
        /// Default (0) is INTERNAL, not NOTDEFINED.
        /// </summary>
        INTERNAL = 0,
        
        EXTERNAL = 1,
        
        /// <summary>
        /// NOTDEFINED is 2; this list has no USERDEFINED member.
        /// </summary>
        NOTDEFINED = 2,
    }

}
