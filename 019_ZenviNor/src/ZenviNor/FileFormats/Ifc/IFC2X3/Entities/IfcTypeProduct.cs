using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTypeProduct : IfcTypeObject
    {
        private IfcCollection<IfcRepresentationMap> representationMaps;

        private IfcLabel tag;

        [MetadataTag]
        [IfcCollectionItem(ItemType = typeof(IfcRepresentationMap))]
        public IfcCollection<IfcRepresentationMap> RepresentationMaps
        {
            get
            {
                return representationMaps;
            }
            set
            {
                representationMaps = value;
            }
        }

        [MetadataTag]
        public IfcLabel Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
    }
}
