namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPipeFittingType.cs
	/// Title: PipeFitting type object consolidates the commonly used properties to describe the pipe fitting. 
	/// 
	/// NOTE  Whenever the pipe fitting type applies, the pipe fitting occurrences are linked to the type object using the IfcRelDefinesByType relationship.
	/// 
	/// HISTORY: New entity in Ifc2x2
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPipeFittingType : IfcFlowFittingType
	{
		private IfcPipeFittingTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Identifies the predefined types for a pipe fitting element from which the type required may be set.
		/// 
		/// NOTE  If the project requires additional pipe fitting types, use property sets for its specification.	
		/// </summary>
		[IfcAttribute]
		public IfcPipeFittingTypeEnum? PredefinedType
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
