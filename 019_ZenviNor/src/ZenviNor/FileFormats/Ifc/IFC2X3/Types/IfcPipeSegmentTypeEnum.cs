namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for segments that are considered rigid or flexible.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcPipeSegmentTypeEnum
    {
        
        /// <summary>
        /// Default (0) is FLEXIBLESEGMENT; GUTTER and SPOOL follow the rigid kind.
        /// </summary>
        FLEXIBLESEGMENT = 0,
        
        RIGIDSEGMENT = 1,
        
        GUTTER = 2,
        
        SPOOL = 3,
        
        /// <summary>
        /// USERDEFINED is 4 and NOTDEFINED is 5.
        /// </summary>
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
