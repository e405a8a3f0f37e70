namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	
	/// <summary>
	/// File: Ifc4x3/IfcPileType.cs
	/// Title: The type object IfcPileType specifies the common attributes applicable to every occurrence of an IfcPile.
	/// 
	/// HISTORY New entity in IFC2x Edition 3 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPileType : IfcDeepFoundationType
	{
		private IfcPileTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Predefined generic type for a pile that is specified in an enumeration. 
		/// To further clarify the type, the property set should be used. 
		/// There may be property sets defined that apply to a specific type of pile, or that are used across several types of pile.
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
	} 
}
