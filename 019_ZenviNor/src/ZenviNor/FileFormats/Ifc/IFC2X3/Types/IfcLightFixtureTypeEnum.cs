namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a light fixture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightFixtureTypeEnum
    {
        
        /// <summary>
        /// Default (0) is POINTSOURCE.
        /// </summary>
        POINTSOURCE = 0,
        
        DIRECTIONSOURCE = 1,
        
        /// <summary>
        /// USERDEFINED is 2 and NOTDEFINED is 3.
        /// </summary>
        USERDEFINED = 2,
        
        NOTDEFINED = 3,
    }

}
