using System;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.SchemaHelpers;

using tom = System.Xml.Serialization;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProduct : IfcObject, IProductEntity, IRepresentationEntity, IDefinesByProperties,
        IDefinesByType, IIfcEntity, IDrawingEntity

    {
        private IfcObjectPlacement objectPlacement;

        private IfcProductRepresentation representation;

        IShapeModel IProductEntity.GetRepresentation()
        {
            return Representation;
        }
        IDrawingPlacement IProductEntity.GetObjectPlacement()
        {
            return ObjectPlacement;
        }

        [EntityMember]
        public IfcObjectPlacement ObjectPlacement
        {
            get => objectPlacement;
            set => objectPlacement = value;
        }

        [EntityMember]
        public IfcProductRepresentation Representation
        {
            get => representation;
            set => representation = value;
        }

        private bool IsAssignedTo(IfcRelAssignsToProduct ifcRelAssignsToProduct)
        {
            if (ifcRelAssignsToProduct.RelatingProduct != null)
                return ifcRelAssignsToProduct.RelatingProduct.Equals(this);
            return false;
        }
    }
}
