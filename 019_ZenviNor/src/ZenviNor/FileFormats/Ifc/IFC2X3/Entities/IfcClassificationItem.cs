using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcClassificationItem : IfcEntityBase
	{
		#region Fields
		private IfcClassificationNotationFacet notation;
		private IfcClassification itemOf;
		private IfcLabel title;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcClassificationNotationFacet Notation { get => this.notation; set => this.notation = value; }
		
		[EntityAttribute]
		public IfcClassification ItemOf { get => this.itemOf; set => this.itemOf = value; }
		
		[EntityAttribute]
		public IfcLabel Title { get => this.title; set => this.title = value; }
		#endregion    // Attributes

		#region Where rules

		private bool IsRelatedItem(IfcClassificationItemRelationship a)
		{
			return a.RelatedItems != null && a.RelatedItems.Contains(this);
		}

		private bool IsRelatingItem(IfcClassificationItemRelationship a)
		{
			return a.RelatingItem != null && a.RelatingItem.Equals(this);
		}
		#endregion   // Where rules
	}
    #endregion    // Entities
}
