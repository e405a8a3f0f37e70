using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProductRepresentation : IfcEntityBase, IShapeModel, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel name;

        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText description;

        private IfcCollection<IfcRepresentation> representations;

        IfcCollection<IDrawingShapeRepresentation> IShapeModel.GetShapeRepresentations()
        {
            return Representations.Select<IDrawingShapeRepresentation>(shapeRepresentation => shapeRepresentation);
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
        {
            get => name;
            set => name = value;
        }

        [EntityMember]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText Description
        {
            get => description;
            set => description = value;
        }

        [EntityMember]
        [HeaderItem(ItemType = typeof(IfcRepresentation))]
        public IfcCollection<IfcRepresentation> Representations
        {
            get => representations;
            set => representations = value;
        }
    }
}
