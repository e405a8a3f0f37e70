using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRelAggregates4 : IfcRelDecomposes4
{
    private IfcObjectDefinition4 relatingObject;

    [EntityAttribute]
    public IfcObjectDefinition4 RelatingObject
    {
        get
        {
            return this.relatingObject;
        }
        set
        {
            this.relatingObject = value;
        }
    }

    private IfcCollection<IfcObjectDefinition4> relatedObjects;

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcObjectDefinition4))]
    public IfcCollection<IfcObjectDefinition4> RelatedObjects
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
