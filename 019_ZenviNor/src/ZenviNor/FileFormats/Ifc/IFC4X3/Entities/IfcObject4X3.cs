using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcObject4X3 : IfcObjectDefinition4X3, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        private IfcLabel4X3 objectType;

        [EntityAttribute]
        public IfcLabel4X3 ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        private bool __IsIsDeclaredBy(IfcRelDefinesByObject4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }

        private bool __IsDeclares(IfcRelDefinesByObject4X3 relationship)
        {
            return !ReferenceEquals(relationship.RelatingObject, null) && relationship.RelatingObject.Equals(this);
        }

        private bool __IsTypedBy(IfcRelDefinesByType4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }

        private bool __IsDefinedBy(IfcRelDefinesByProperties4X3 relationship)
        {
            return relationship.RelatedObjects != null && relationship.RelatedObjects.Contains(this);
        }
    }
}
