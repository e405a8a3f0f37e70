using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public abstract class IfcRelAssociates4 : IfcRelationship4
{
    private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect4> relatedObjects;

    [EntityAttribute]
    [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect4))]
    public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDefinitionSelect4> RelatedObjects
    {
        get
        {
            return this.relatedObjects;
        }
        set
        {
            this.relatedObjects = value;
        }
    }
}
