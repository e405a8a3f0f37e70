namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types of a footing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcFootingTypeEnum
    {
        
        /// <summary>
        /// The value 0 is FOOTING_BEAM, so a default-initialised field reads as a footing beam.
        /// </summary>
        FOOTING_BEAM = 0,
        
        PAD_FOOTING = 1,
        
        PILE_CAP = 2,
        
        STRIP_FOOTING = 3,
        
        /// <summary>
        /// USERDEFINED is 4 and NOTDEFINED is 5, after the four named footing kinds.
        /// </summary>
        USERDEFINED = 4,
        
        NOTDEFINED = 5,
    }

}
