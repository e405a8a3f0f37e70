namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines whether an object is either a physical construction element or an element added for purpose of group or process completeness.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPhysicalOrVirtualEnum
    {
        
        /// <summary>
        /// Default (0) is PHYSICAL, not NOTDEFINED.
        /// </summary>
        PHYSICAL = 0,
        
        VIRTUAL = 1,
        
        /// <summary>
        /// NOTDEFINED is 2; this list has no USERDEFINED member.
        /// </summary>
        NOTDEFINED = 2,
    }

}
