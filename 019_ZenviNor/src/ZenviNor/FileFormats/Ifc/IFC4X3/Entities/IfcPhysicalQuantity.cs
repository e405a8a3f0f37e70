namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPhysicalQuantity.cs
	/// Title: The  IfcPhysicalQuantity is an abstraction for quantified properties; the specialization either into simple or into complex properties.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPhysicalQuantity : IfcEntityBase
	{
		private IfcLabel name;
		/// <summary>
		/// Title: Name 
		/// Description:  Name given to the quantity.
		/// </summary>
		[IfcAttribute]
		public IfcLabel Name
		{
			get
			{
				return name;
			} 

			set
			{
				name = value;
			} 
		}

		private IfcText description;
		/// <summary>
		/// Title: Description 
		/// Description:  Detailed description of  the quantification.
		/// </summary>
		[IfcAttribute]
		public IfcText Description
		{
			get
			{
				return description;
			} 

			set
			{
				description = value;
			} 
		}

		private bool IsReferencedBy(IfcExternalReferenceRelationship relationship)
		{
			if(relationship.RelatedResourceObjects != null)
			{
				return relationship.RelatedResourceObjects.Select<object>(new IfcSelect<IfcResourceObjectSelect, object>(item => item.Value)).Contains(this);
			}
			else
			{
				return false;
			}
		}

		private bool IsPartOf(IfcPhysicalComplexQuantity complexQuantity)
		{
			if (complexQuantity.HasQuantities != null)
			{
				return complexQuantity.HasQuantities.Contains(this);
			}
			else
			{
				return false;
			}
		}
	} 
}
