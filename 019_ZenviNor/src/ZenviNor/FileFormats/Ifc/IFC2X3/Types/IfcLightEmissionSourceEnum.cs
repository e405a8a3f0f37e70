/*
 * Enumerates light emission sources with explicit values 0 to 10. Ten concrete sources are
 * followed by NOTDEFINED at 10, and unlike most of these lists there is no USERDEFINED member.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Gives potential light emission source property values.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcLightEmissionSourceEnum
    {
        
        /// <summary>
        /// The concrete sources run in alphabetical order, so adding one by name would renumber
        /// every source after it.
        /// </summary>
        COMPACTFLUORESCENT = 0,
        
        FLUORESCENT = 1,
        
        HIGHPRESSUREMERCURY = 2,
        
        HIGHPRESSURESODIUM = 3,
        
        LIGHTEMITTINGDIODE = 4,
        
        LOWPRESSURESODIUM = 5,
        
        LOWVOLTAGEHALOGEN = 6,
        
        MAINVOLTAGEHALOGEN = 7,
        
        METALHALIDE = 8,
        
        TUNGSTENFILAMENT = 9,
        
        NOTDEFINED = 10,
    }

}
