using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcClassificationItemRelationship : IfcEntityBase
	{
		#region Fields
		private IfcClassificationItem relatingItem;
		private IfcCollection<IfcClassificationItem> relatedItems;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcClassificationItem RelatingItem { get => this.relatingItem; set => this.relatingItem = value; }
		
		[EntityAttribute]
		[CollectionItemType(ItemType = typeof(IfcClassificationItem))]
		public IfcCollection<IfcClassificationItem> RelatedItems { get => this.relatedItems; set => this.relatedItems = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
