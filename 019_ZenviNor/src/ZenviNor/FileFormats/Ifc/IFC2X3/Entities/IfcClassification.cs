using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcClassification : IfcEntityBase
	{
		#region Fields
		private IfcLabel source;
		private IfcLabel edition;
		private IfcCalendarDate editionDate;
		private IfcLabel name;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcLabel Source { get => this.source; set => this.source = value; }
		
		[EntityAttribute]
		public IfcLabel Edition { get => this.edition; set => this.edition = value; }
		
		[EntityAttribute]
		public IfcCalendarDate EditionDate { get => this.editionDate; set => this.editionDate = value; }
		
		[EntityAttribute]
		public IfcLabel Name { get => this.name; set => this.name = value; }
		#endregion    // Attributes

		#region Where rules

		private bool IsItemOfThis(IfcClassificationItem a)
		{
			return a.ItemOf != null && a.ItemOf.Equals(this);
		}
		#endregion   // Where rules
	}
    #endregion    // Entities
}
