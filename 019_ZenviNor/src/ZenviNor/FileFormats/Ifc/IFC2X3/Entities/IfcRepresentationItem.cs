using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract partial class IfcRepresentationItem : IfcEntityBase, uui, IIfcEntity, IDrawingEntity
	{
		IfcCollection<cts> uui.__nf021a8f7b82d6cbd7904111d()
			=> StyledByItem.Select<cts>(styledItem => styledItem);

		private bool satisfiesLayerAssignmentSelections(IfcPresentationLayerAssignment layer)
			=> layer.AssignedItems != null && layer.AssignedItems.Select<object>(_ => _.Value).Contains(this);

		private bool satisfiesStyledByItemSelections(IfcStyledItem styledByItem)
		{
			return styledByItem.Item != null && styledByItem.Item.Equals(this);
		}
	}
}
