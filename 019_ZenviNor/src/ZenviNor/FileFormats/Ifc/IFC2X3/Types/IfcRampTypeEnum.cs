namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a ramp.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRampTypeEnum
    {
        
        /// <summary>
        /// Default (0) is STRAIGHT_RUN_RAMP; values 0 to 5 go from straight runs to turning and
        /// spiral forms.
        /// </summary>
        STRAIGHT_RUN_RAMP = 0,
        
        TWO_STRAIGHT_RUN_RAMP = 1,
        
        QUARTER_TURN_RAMP = 2,
        
        TWO_QUARTER_TURN_RAMP = 3,
        
        HALF_TURN_RAMP = 4,
        
        SPIRAL_RAMP = 5,
        
        /// <summary>
        /// USERDEFINED (6) and NOTDEFINED (7) stay last.
        /// </summary>
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
