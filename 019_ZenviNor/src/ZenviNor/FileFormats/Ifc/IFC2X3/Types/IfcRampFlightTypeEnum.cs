namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a ramp flight.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRampFlightTypeEnum
    {
        
        /// <summary>
        /// Default (0) is STRAIGHT; the flight kinds differ from the whole-ramp kinds in
        /// IfcRampTypeEnum.
        /// </summary>
        STRAIGHT = 0,
        
        SPIRAL = 1,
        
        /// <summary>
        /// USERDEFINED is 2 and NOTDEFINED is 3.
        /// </summary>
        USERDEFINED = 2,
        
        NOTDEFINED = 3,
    }

}
