namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: The type IfcStateEnum is used to specify and provides enumeration for the state of ownership.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStateEnum
    {
        
        /// <summary>
        /// Default (0) is READWRITE, the least restrictive state; there is no NOTDEFINED member.
        /// </summary>
        READWRITE = 0,
        
        READONLY = 1,
        
        LOCKED = 2,
        
        /// <summary>
        /// The combined locked states are 3 and 4, separate values rather than flag bits.
        /// </summary>
        READWRITELOCKED = 3,
        
        READONLYLOCKED = 4,
    }

}
