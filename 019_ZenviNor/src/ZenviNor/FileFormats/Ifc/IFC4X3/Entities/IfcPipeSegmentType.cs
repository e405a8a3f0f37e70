namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPipeSegmentType.cs
	/// Title: The pipe segment type object IfcPipeSegmentType consolidates the commonly used properties that are used to describe the pipes
	/// 
	/// NOTE  Whenever the pipe segment type applies, the pipe segment occurrences are linked to the type object using the IfcRelDefinesByType relationship.
	/// 
	/// HISTORY: New entity in Ifc2x2.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPipeSegmentType : IfcFlowSegmentType
	{
		private IfcPipeSegmentTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Identifies the predefined types for a pipe segment element from which the type required may be set.
		/// 
		/// NOTE  If the project requires additional pipe segment types, use property sets for its specification.		
		/// </summary>
		[IfcAttribute]
		public IfcPipeSegmentTypeEnum? PredefinedType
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
