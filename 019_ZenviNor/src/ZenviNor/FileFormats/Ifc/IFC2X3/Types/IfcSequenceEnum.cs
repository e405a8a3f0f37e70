namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identification of an enumeration of sequence types.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSequenceEnum
    {
        
        /// <summary>
        /// Default (0) is START_START; names give the predecessor end first, then the successor
        /// end.
        /// </summary>
        START_START = 0,
        
        START_FINISH = 1,
        
        FINISH_START = 2,
        
        FINISH_FINISH = 3,
        
        /// <summary>
        /// NOTDEFINED is 4; this list has no USERDEFINED member.
        /// </summary>
        NOTDEFINED = 4,
    }

}
