namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Linq;
	
	/// <summary>
	/// File: Ifc4x3/IfcPipeFitting.cs
	/// Title: The IfcPipeFitting is a specialisation of IfcFlowFitting with the predefined type to indicate that the flow fitting is to be used for the transport of fluids.
	/// 
	/// HISTORY: New  entity in Ifc2x2.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPipeFitting : IfcFlowFitting
	{
		private IfcPipeFittingTypeEnum? predefinedType;
		/// <summary>
		/// Title: PredefinedType 
		/// Description:  Identifies the predefined types for a pipe fitting element from which the type required may be set.
		/// 
		/// NOTE  If users see the need to introduce user-defined sub-types then use property sets for the specification of additional information.	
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
