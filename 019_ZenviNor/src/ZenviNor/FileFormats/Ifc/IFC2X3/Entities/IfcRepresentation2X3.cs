using System.CodeDom.Compiler;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcRepresentation2X3 : IfcEntityBase, ILinkedItems, IIfcEntity, IDrawingEntity {
	private IfcRepresentationContext2X3 contextOfItems;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 representationIdentifier;
	private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 representationType;
	private IfcCollection<IfcRepresentationItem2X3> items;
	string ILinkedItems.GetName () { return  RepresentationType == null ? string.Empty : RepresentationType.Value ; }
	IfcCollection<IIfcCollectionOwner> ILinkedItems.GetMembers () {
		if (Items == null)
		{
			return new IfcCollection<IIfcCollectionOwner>(typeof(IfcRepresentationItem2X3));
		}
		return Items.Select<IIfcCollectionOwner>(IfcRepresentation2X3.SelectorCache.ItemSelectorCache ?? (IfcRepresentation2X3.SelectorCache.ItemSelectorCache = IfcRepresentation2X3.SelectorCache.Instance.SelectItem));
	}

	[EntityAttribute]
	public IfcRepresentationContext2X3 ContextOfItems {
		get { return contextOfItems; }
		set { contextOfItems = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 RepresentationIdentifier {
		get { return representationIdentifier; }
		set { representationIdentifier = value;}
	}
	[EntityAttribute]
	public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 RepresentationType {
		get { return representationType; }
		set { representationType = value;}
	}
	[EntityAttribute]
	[TypeReference(TargetType=typeof(IfcRepresentationItem2X3))]
	public IfcCollection<IfcRepresentationItem2X3> Items {
		get { return items; }
		set { items = value;}
	}
	private bool IsMappedBy(IfcRepresentationMap2X3 map) {
		if (map.MappedRepresentation != null)
		{
			return map.MappedRepresentation.Equals(this);
		}
		return false;
	}
	private bool IsAssignedToLayer(IfcPresentationLayerAssignment2X3 assignment) {
		if (assignment.AssignedItems != null)
		{
			return assignment.AssignedItems.Select<object>(IfcRepresentation2X3.SelectorCache.LayeredItemSelectorCache ?? (IfcRepresentation2X3.SelectorCache.LayeredItemSelectorCache = IfcRepresentation2X3.SelectorCache.Instance.GetLayeredItemValue)).Contains(this);
		}
		return false;
	}
	private bool IsRepresentationOf(IfcProductRepresentation2X3 productRepresentation) {
		if (productRepresentation.Representations != null)
		{
			return productRepresentation.Representations.Contains(this);
		}
		return false;
	}

	[Serializable]
	private sealed class SelectorCache {
		public static IfcSelectPredicate<IfcRepresentationItem2X3, IIfcCollectionOwner> ItemSelectorCache;
		public static IfcSelectPredicate<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3, object> LayeredItemSelectorCache;
		public static readonly IfcRepresentation2X3.SelectorCache Instance = new IfcRepresentation2X3.SelectorCache();

		internal IIfcCollectionOwner SelectItem(IfcRepresentationItem2X3 item) {
			return item;
		}
		internal object GetLayeredItemValue(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3 item) {
			return item.Value;
		}
	}

}
}
