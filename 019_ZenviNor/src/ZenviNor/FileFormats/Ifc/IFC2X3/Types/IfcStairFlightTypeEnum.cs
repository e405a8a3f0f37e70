namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a stair flight.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcStairFlightTypeEnum
    {
        
        /// <summary>
        /// Default (0) is STRAIGHT; FREEFORM (4) is a named shape, separate from USERDEFINED.
        /// </summary>
        STRAIGHT = 0,
        
        WINDER = 1,
        
        SPIRAL = 2,
        
        CURVED = 3,
        
        FREEFORM = 4,
        
        /// <summary>
        /// USERDEFINED is 5 and NOTDEFINED is 6.
        /// </summary>
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
