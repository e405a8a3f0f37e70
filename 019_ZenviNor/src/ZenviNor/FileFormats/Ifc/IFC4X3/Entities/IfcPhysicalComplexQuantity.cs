namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	
	/// <summary>
	/// File: Ifc4x3/IfcPhysicalComplexQuantity.cs
	/// Title: The  IfcPhysicalComplexQuantity defines a type of quantity which may be used as a container for (combinations of) physical quantities.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPhysicalComplexQuantity : IfcPhysicalQuantity
	{
		private IfcCollection<IfcPhysicalQuantity> hasQuantities;
		/// <summary>
		/// Title: HasQuantities 
		/// Description: Defines a set of quantities of IfcPhysicalQuantity, which are all related to the overall complex quantity.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcPhysicalQuantity))]
		public IfcCollection<IfcPhysicalQuantity> HasQuantities
		{
			get
			{
				return hasQuantities;
			} 

			set
			{
				hasQuantities = value;
			} 
		}

		private IfcLabel discrimination;
		/// <summary>
		/// Title: Discrimination 
		/// Description:  The purpose for which this complex quantity is created.
		/// </summary>
		[IfcAttribute]
		public IfcLabel Discrimination
		{
			get
			{
				return discrimination;
			} 

			set
			{
				discrimination = value;
			} 
		}

		private IfcLabel quality;
		/// <summary>
		/// Title: Quality 
		/// Description:  The quality associated with this complex quantity.
		/// </summary>
		[IfcAttribute]
		public IfcLabel Quality
		{
			get
			{
				return quality;
			} 

			set
			{
				quality = value;
			} 
		}

		private IfcLabel usage;
		/// <summary>
		/// Title: Usage 
		/// Description: The purpose in which the related quantities are used or applicable, e.g, construction, maintenance.
		/// </summary>
		[IfcAttribute]
		public IfcLabel Usage
		{
			get
			{
				return usage;
			} 

			set
			{
				usage = value;
			} 
		}
	} 
}
