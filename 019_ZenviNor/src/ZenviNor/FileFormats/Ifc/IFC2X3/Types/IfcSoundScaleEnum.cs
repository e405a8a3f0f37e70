namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Defines the available sound scale that might be used to categorize the sound level characteristics.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcSoundScaleEnum
    {
        
        /// <summary>
        /// Default (0) is DBA; the weighted decibel scales come first, then NC and NR.
        /// </summary>
        DBA = 0,
        
        DBB = 1,
        
        DBC = 2,
        
        NC = 3,
        
        NR = 4,
        
        /// <summary>
        /// USERDEFINED is 5 and NOTDEFINED is 6.
        /// </summary>
        USERDEFINED = 5,
        
        NOTDEFINED = 6,
    }

}
