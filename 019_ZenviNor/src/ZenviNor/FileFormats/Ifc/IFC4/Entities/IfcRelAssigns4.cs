namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public abstract class IfcRelAssigns4 : IfcRelationship4
{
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

    private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcObjectTypeEnum4? relatedObjectsType;

    [EntityAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcObjectTypeEnum4? RelatedObjectsType
    {
        get
        {
            return this.relatedObjectsType;
        }
        set
        {
            this.relatedObjectsType = value;
        }
    }
}
