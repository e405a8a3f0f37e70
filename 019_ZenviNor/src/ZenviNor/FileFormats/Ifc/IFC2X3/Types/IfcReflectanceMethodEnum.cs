/*
 * Enumerates reflectance methods with explicit values 0 to 9. Nine named methods run in
 * alphabetical order from BLINN to STRAUSS, then NOTDEFINED sits at 9, with no USERDEFINED member.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Reflectance method according the rendering processing.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcReflectanceMethodEnum
    {
        
        BLINN = 0,
        
        FLAT = 1,
        
        GLASS = 2,
        
        MATT = 3,
        
        METAL = 4,
        
        MIRROR = 5,
        
        PHONG = 6,
        
        PLASTIC = 7,
        
        STRAUSS = 8,
        
        NOTDEFINED = 9,
    }

}
