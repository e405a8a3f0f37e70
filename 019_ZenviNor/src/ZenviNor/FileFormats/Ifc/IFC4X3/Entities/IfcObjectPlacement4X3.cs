using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcObjectPlacement4X3 : IfcEntityBase, IPlacementHolder, IIfcEntity, IDrawingEntity
    {
        private IfcObjectPlacement4X3 placementRelTo;

        [EntityAttribute]
        public IfcObjectPlacement4X3 PlacementRelTo
        {
            get { return placementRelTo; }
            set { placementRelTo = value; }
        }

        private bool __PlacesObject(IfcProduct4X3 products)
        {
            return !ReferenceEquals(products.ObjectPlacement, null) && products.ObjectPlacement.Equals(this);
        }

        private bool __ReferencedByPlacements(IfcObjectPlacement4X3 placements)
        {
            return !ReferenceEquals(placements.PlacementRelTo, null) && placements.PlacementRelTo.Equals(this);
        }
    }
}
