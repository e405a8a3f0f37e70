/*
 * Enumerates five service life kinds, values 0 to 4. The list has neither USERDEFINED nor
 * NOTDEFINED, so every defined value names a concrete kind.
 */
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcServiceLifeTypeEnum
    {
        
        ACTUALSERVICELIFE = 0,
        
        EXPECTEDSERVICELIFE = 1,
        
        OPTIMISTICREFERENCESERVICELIFE = 2,
        
        PESSIMISTICREFERENCESERVICELIFE = 3,
        
        REFERENCESERVICELIFE = 4,
    }

}
