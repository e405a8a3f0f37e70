namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPile.cs
	/// Title: The IfcPile directly aggregates IfcElementAssemblies that define the composition of the pile construction, and its extent (such as weld clutch, pile shoe).
	/// 
	/// HISTORY New entity in IFC2X3 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPile : IfcDeepFoundation
	{
		private IfcPileTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Identifies the predefined types of a pile element from which the type required may be set.
		/// </summary>
		[IfcAttribute]
		public IfcPileTypeEnum? PredefinedType
		{
			get
			{
				return predefinedType;
			} 

			set
			{
				predefinedType = value;
			} 
		}

		private IfcPileConstructionEnum? constructionType;
		/// <summary>
		/// Title: ConstructionType 
		/// Description:  Identifies whether the piles is being formed and concreted in place or the method of installation if precast.
		/// </summary>
		[IfcAttribute]
		public IfcPileConstructionEnum? ConstructionType
		{
			get
			{
				return constructionType;
			} 

			set
			{
				constructionType = value;
			} 
		}
	} 
}
