using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcRepresentation: IfcEntityBase, IIfcRepresentation, IIfcEntity, IDrawingEntity
    {
        private IfcRepresentationContext _ContextOfItems;
        private Types.IfcLabel _RepresentationIdentifier;
        private Types.IfcLabel _RepresentationType;
        private IfcCollection<IfcRepresentationItem> _Items;
        [EntityAttribute]
        public IfcRepresentationContext ContextOfItems {get { return _ContextOfItems;  } set {  _ContextOfItems = value;} }
        [EntityAttribute]
        public Types.IfcLabel RepresentationIdentifier {get { return _RepresentationIdentifier;  } set {  _RepresentationIdentifier = value;} }
        [EntityAttribute]
        public Types.IfcLabel RepresentationType {get { return _RepresentationType;  } set {  _RepresentationType = value;} }
        [EntityAttribute]
        [IfcEntityListProperty(ItemType = typeof(IfcRepresentationItem))]
        public IfcCollection<IfcRepresentationItem> Items {get { return _Items;  } set {  _Items = value;} }

        

        #region Explicit or Derived Attribute Semantics

        
        IfcCollection<IIfcRepresentationItem> IIfcRepresentation.GetItems()
        {
            if (Items == null)
            {
                return new IfcCollection<IIfcRepresentationItem>(typeof(IfcRepresentationItem));
            }
            else
            {
                return Items.Select<IIfcRepresentationItem>(x => x);
            }
        }
        string IIfcRepresentation.GetRepresentationType()
        {
            return RepresentationType.Value;
        }
        #endregion
        #region Inverse Attribute Semantics

        private bool __IsRepresentationMap(IfcRepresentationMap x) => (x.MappedRepresentation != null && x.MappedRepresentation.Equals(this));
        private bool __IsCorrectLayerAssignment(IfcPresentationLayerAssignment x) => (x.AssignedItems != null && x.AssignedItems.Select<object>(item => item.Value).Contains(this));
        private bool __IsOfProductRepresentation(IfcProductRepresentation x) => (x.Representations != null && x.Representations.Contains(this));    
        #endregion
    }
    
}
