using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
// TYPE IfcObjectDefinition = ENTITY ABSTRACT SUPERTYPE OF(ONEOF(IfcContext,IfcObject,IfcPropertyDefinition,IfcReferencesValueDocument,IfcTypeProcess,IfcTypeProduct));
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcObjectDefinition : IfcRoot, IIfcObjectDefinition
{
    string IIfcObjectDefinition.GetGlobalId() {
        return this.GlobalId.Value;
        
    }
    private bool IsRelatedObjectOf(IfcRelAssigns relation)
    {
        if ((relation.RelatedObjects != null)) {
            return relation.RelatedObjects.Contains(this);
        }
        else {
            return false;
        }
    }
    private bool IsNestedIn(IfcRelNests relation)
    {
        if ((relation.RelatedObjects != null)) {
            return relation.RelatedObjects.Contains(this);
        }
        else {
            return false;
        }
    }
    private bool IsNestingObjectOf(IfcRelNests relation)
    {
        if ((relation.RelatingObject != null)) {
            return relation.RelatingObject.Equals(this);
        }
        else {
            return false;
        }
    }
    private bool IsDeclaredBy(IfcRelDeclares relation)
    {
        if ((relation.RelatedDefinitions != null)) {
            return relation.RelatedDefinitions.Select<object>(definition => definition.Value).Contains(this);
        }
        else {
            return false;
        }
    }
    private bool IsAggregatingObjectOf(IfcRelAggregates relation)
    {
        if ((relation.RelatingObject != null)) {
            return relation.RelatingObject.Equals(this);
        }
        else {
            return false;
        }
    }
    private bool IsAggregatedIn(IfcRelAggregates relation)
    {
        if ((relation.RelatedObjects != null)) {
            return relation.RelatedObjects.Contains(this);
        }
        else {
            return false;
        }
    }
    private bool IsAssociatedBy(IfcRelAssociates relation)
    {
        if ((relation.RelatedObjects != null)) {
            return relation.RelatedObjects.Select<object>(definition => definition.Value).Contains(this);
        }
        else {
            return false;
        }
    }
}

}
