using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //*ENTITY

    //IfcAdvancedBrepWithVoids
    //*SUBTYPE OF
    //IfcAdvancedBrep

    //*ATTRIBUTES 

    //  Voids : SET [1..*] OF UNIQUE IfcClosedShell
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAdvancedBrepWithVoids : IfcAdvancedBrep
    {
        [IfcProperty]
        [IfcItemType(ItemType = typeof(IfcClosedShell))]
        public IfcCollection<IfcClosedShell> Voids { get; set; }
    }
}
