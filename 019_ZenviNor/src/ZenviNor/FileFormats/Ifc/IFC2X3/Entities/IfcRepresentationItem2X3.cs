using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract partial class IfcRepresentationItem2X3 : IfcEntityBase, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
	{
		IfcCollection<IIfcCollectionHolder4> IIfcCollectionOwner.GetRelated()
		{
			IfcCollection<IfcStyledItem2X3> ifcStyledItems = StyledByItem;
			IfcSelectPredicate<IfcStyledItem2X3, IIfcCollectionHolder4> selectPredicate;
			if ((selectPredicate = PredicateCache.StyledItemPredicate) == null)
			{
				selectPredicate = (PredicateCache.StyledItemPredicate = new IfcSelectPredicate<IfcStyledItem2X3, IIfcCollectionHolder4>(PredicateCache.Instance.SelectStyledItem));
			}
			return ifcStyledItems.Select<IIfcCollectionHolder4>(selectPredicate);
		}

		private bool IsLayerAssignmentOf(IfcPresentationLayerAssignment2X3 target)
		{
			bool result;
			if (target.AssignedItems != null)
			{
				result = target.AssignedItems.Select<object>((PredicateCache.LayeredItemValuePredicate != null) ? PredicateCache.LayeredItemValuePredicate : (PredicateCache.LayeredItemValuePredicate = new IfcSelectPredicate<global::ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3, object>(PredicateCache.Instance.SelectLayeredItemValue))).Contains(this);
			}
			else
			{
				result = false;
			}
			return result;
		}

		private bool IsStyledItemOf(IfcStyledItem2X3 target)
		{
			return target.Item != null && target.Item.Equals(this);
		}

		[Serializable]
		private sealed class PredicateCache
		{
			public static readonly PredicateCache Instance = new PredicateCache();

			public static IfcSelectPredicate<IfcStyledItem2X3, IIfcCollectionHolder4> StyledItemPredicate;

			public static IfcSelectPredicate<global::ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3, object> LayeredItemValuePredicate;

			internal IIfcCollectionHolder4 SelectStyledItem(IfcStyledItem2X3 target)
			{
				return target;
			}

			internal object SelectLayeredItemValue(global::ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLayeredItem2X3 x)
			{
				return x.Value;
			}
		}
	}
}
