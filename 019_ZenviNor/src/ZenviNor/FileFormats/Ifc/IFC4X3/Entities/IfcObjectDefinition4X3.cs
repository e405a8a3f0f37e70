using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcObjectDefinition4X3 : IfcRoot4X3, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        string IIfcNamed.GetGlobalId()
        {
            return GlobalId.Value;
        }

        private bool __IsAssignedToGroup(IfcRelAssigns4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }

        private bool __NestingByRelatedObjects(IfcRelNests4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }

        private bool __NestingByRelatingObject(IfcRelNests4X3 relationship)
        {
            return !ReferenceEquals(relationship.RelatingObject, null) && relationship.RelatingObject.Equals(this);
        }

        private bool __ContainsDeclaredObjects(IfcRelDeclares4X3 relationship)
        {
            return relationship.RelatedDefinitions != null && relationship.RelatedDefinitions.Select<object>(e => e.Value).Contains(this);
        }

        private bool __Decomposition_Object(IfcRelAggregates4X3 relationship)
        {
            return !ReferenceEquals(relationship.RelatingObject, null) && relationship.RelatingObject.Equals(this);
        }

        private bool __Decomposition_Related(IfcRelAggregates4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }

        private bool __IsAssociatedWith(IfcRelAssociates4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Select<object>(e => e.Value).Contains(this);
        }
    }
}
