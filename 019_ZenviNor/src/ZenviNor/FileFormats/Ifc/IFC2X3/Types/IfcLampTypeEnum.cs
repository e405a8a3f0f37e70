namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Predefined generic types for a lamp.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLampTypeEnum
    {
        
        /// <summary>
        /// Default (0) is COMPACTFLUORESCENT; the lamp kinds partly match
        /// IfcLightEmissionSourceEnum but use different numbers.
        /// </summary>
        COMPACTFLUORESCENT = 0,
        
        FLUORESCENT = 1,
        
        HIGHPRESSUREMERCURY = 2,
        
        HIGHPRESSURESODIUM = 3,
        
        METALHALIDE = 4,
        
        TUNGSTENFILAMENT = 5,
        
        /// <summary>
        /// USERDEFINED (6) and NOTDEFINED (7) stay last.
        /// </summary>
        USERDEFINED = 6,
        
        NOTDEFINED = 7,
    }

}
