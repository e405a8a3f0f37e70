namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a roof from which the type required may be set.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRoofTypeEnum
    {
        
        /// <summary>
        /// Default (0) is FLAT_ROOF.
        /// </summary>
        FLAT_ROOF = 0,
        
        SHED_ROOF = 1,
        
        GABLE_ROOF = 2,
        
        HIP_ROOF = 3,
        
        HIPPED_GABLE_ROOF = 4,
        
        GAMBREL_ROOF = 5,
        
        MANSARD_ROOF = 6,
        
        BARREL_ROOF = 7,
        
        RAINBOW_ROOF = 8,
        
        BUTTERFLY_ROOF = 9,
        
        PAVILION_ROOF = 10,
        
        DOME_ROOF = 11,
        
        /// <summary>
        /// FREEFORM (12) is a named shape here, not a user-defined fallback; this list has no
        /// USERDEFINED member.
        /// </summary>
        FREEFORM = 12,
        
        /// <summary>
        /// NOTDEFINED is the last value, 13.
        /// </summary>
        NOTDEFINED = 13,
    }

}
