using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTypeObject : IfcObjectDefinition
    {
        private IfcLabel applicableOccurrence;

        private IfcCollection<IfcPropertySetDefinition> hasPropertySets;

        [MetadataTag]
        public IfcLabel ApplicableOccurrence
        {
            get
            {
                return applicableOccurrence;
            }
            set
            {
                applicableOccurrence = value;
            }
        }

        [MetadataTag]
        [IfcCollectionItem(ItemType = typeof(IfcPropertySetDefinition))]
        public IfcCollection<IfcPropertySetDefinition> HasPropertySets
        {
            get
            {
                return hasPropertySets;
            }
            set
            {
                hasPropertySets = value;
            }
        }

        private bool IsDefinedByThisType(IfcRelDefinesByType relation)
        {
            if (ReferenceEquals(relation.RelatingType, null))
            {
                return false;
            }
            return relation.RelatingType.Equals(this);
        }
    }
}
