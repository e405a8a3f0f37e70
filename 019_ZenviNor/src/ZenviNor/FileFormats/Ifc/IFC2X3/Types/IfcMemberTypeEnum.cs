/*
 * Enumerates member element kinds with explicit values 0 to 13. Twelve kinds from BRACE to STUD
 * run in alphabetical order, followed by USERDEFINED (12) and NOTDEFINED (13).
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Identifies the predefined types of a member element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcMemberTypeEnum
    {
        
        BRACE = 0,
        
        CHORD = 1,
        
        COLLAR = 2,
        
        /// <summary>
        /// MEMBER (3) is a concrete kind in the list and is distinct from NOTDEFINED.
        /// </summary>
        MEMBER = 3,
        
        MULLION = 4,
        
        PLATE = 5,
        
        POST = 6,
        
        PURLIN = 7,
        
        RAFTER = 8,
        
        STRINGER = 9,
        
        STRUT = 10,
        
        STUD = 11,
        
        USERDEFINED = 12,
        
        NOTDEFINED = 13,
    }

}
