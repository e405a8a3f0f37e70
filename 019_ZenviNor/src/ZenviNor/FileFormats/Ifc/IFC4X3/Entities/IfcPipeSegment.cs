namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPipeSegment.cs
	/// Title: The IfcPipeSegment is a specialisation of IfcFlowSegment. It is distinguished by its predefined types that indicate that the pipe segment is to be used for the transport of fluids.
	/// 
	/// HISTORY: New entity in Ifc2x2.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPipeSegment : IfcFlowSegment
	{
		private IfcPipeSegmentTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Identifies the predefined types for a pipe segment element from which the type required may be set.
		/// 
		/// NOTE  If user need an additional sub-types, then use property sets for the specification of additional information.		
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
