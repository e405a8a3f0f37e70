namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.15 IfcRelConnectsPathElements
	/// 
	/// e.g. Connecting walls path relating is wall1, relation to wall2 in clock-wise direction, ordering of the path is {1, 2}
	/// 
	/// e.g. Connecting walls path one big masonry wall, related is {span-wall-1, span-wall-2, span-wall-3} ordering of path is {0, 1}
	/// 
	/// e.g. beams running in one long path (continuous beam) ordering of beam path from left to right is {-1, 0, 1, 2}
	/// 
	/// Connection between two wall segments into an overall wall path, respectively connectivity between two beam segments into an overall beam path, may be defined by the IfcRelConnectsPathElements relationship. The only difference to the IfcRelConnectsElements relationship is that path information is required. The RelatingElement becomes RelatingElements and the RelatedElement becomes RelatedElements. The ConnectionType is still used for standard connection type determination e.g. endcap, corner, continues end. RelatedPriorities, RelatingPriorities, and RelatedConnectionType, RelatingConnectionType are then used in association, to describe the path topology of the design line for the connected elements, the horizontal alignment in case of wall paths. The attributes are to be interpreted as follows: 
	/// RelatingPriorities: Order information for the RelatingElements. Attributes in the list usually follow the same order as provided in the RelatingElements. 
	/// RelatedPriorities: Order information for the RelatedElements. Attributes in the list usually follow the same order as provided in the RelatedElements.
	/// RelatedConnectionType: Describes connection type at start of path. If given, then the number of values should match connection types of the elements on the ends of the related path elements. 
	/// RelatingConnectionType: Describes connection type at end of path. If given, then the number of values should match connection types of the elements on the ends of the related path elements.
	///  
	/// The priority list for RelatingPriorities and RelatedPriorities and the list of RelatedConnectionType and RelatingConnectionType types is optional, but should appear, if any element of it has to be provided - using IfcRelConnectsPathElements. 
	/// NOTE  Separate relationships are defined to cover different use cases of building connections which do not define a permanent association. For a more formal sentence: The IfcRelConnectsPathElements is used for roots only.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsPathElements2X3	:	IfcRelConnectsElements2X3	
	{
		#region Fields
		private IfcCollection<long> relatingPriorities;
 		private IfcCollection<long> relatedPriorities;
 		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcConnectionTypeEnum2X3> relatedConnectionType;
 		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcConnectionTypeEnum2X3> relatingConnectionType;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Order information for the RelatingElements. Attributes in the list usually follow the same order as provided in the RelatingElements.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(long))]
		public IfcCollection<long> RelatingPriorities
		{
			get { return this.relatingPriorities; }
			set { this.relatingPriorities = value;}
		}
		
		/// <summary>
		/// Order information for the RelatedElements. Attributes in the list usually follow the same order as provided in the RelatedElements.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(long))]
		public IfcCollection<long> RelatedPriorities
		{
			get { return this.relatedPriorities; }
			set { this.relatedPriorities = value;}
		}
		
		/// <summary>
		/// Describes connection type at start of path. If given, then the number of values should match connection types of the elements on the ends of the related path elements.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcConnectionTypeEnum2X3> RelatedConnectionType
		{
			get { return this.relatedConnectionType; }
			set { this.relatedConnectionType = value;}
		}
		
		/// <summary>
		/// Describes connection type at end of path. If given, then the number of values should match connection types of the elements on the ends of the related path elements.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcConnectionTypeEnum2X3> RelatingConnectionType
		{
			get { return this.relatingConnectionType; }
			set { this.relatingConnectionType = value;}
		}
		#endregion
	}
}
