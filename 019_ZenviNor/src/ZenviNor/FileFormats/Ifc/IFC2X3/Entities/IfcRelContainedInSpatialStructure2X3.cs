namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.4 IfcRelContainedInSpatialStructure
	/// 
	/// e.g. Assigning Walls, a Furniture item and a Ductsegment to Room1 uses the IfcRelContainedInSpatialStructure relationship. All objects define with that the position  of these items in the spatial structure hierarchy. All objects are contained in a space structure element (room); that space structure element is the link from the physical data model (IfcDistributionElement, IfcFurnishingElement, IfcOpeningElement and IfcProduct, etc.) to the spatial structure.
	/// 
	/// It allows to set a proper localization of physical elements within the spatial structure. It means that all building elements exists only within the context of a specific spatial structure.
	/// 1 It is assumed that all non-spatial building elements are located at a given spatial structure.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelContainedInSpatialStructure2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcCollection<IfcProduct2X3> relatedElements;
 		private IfcSpatialStructureElement2X3 relatingStructure;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Collection of the all objects that are contained in a space structure element.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProduct2X3))]
		public IfcCollection<IfcProduct2X3> RelatedElements
		{
			get { return this.relatedElements; }
			set { this.relatedElements = value;}
		}
		
		/// <summary>
		/// Space structure element that the all objects are part of.
		/// </summary>
		[EntityAttribute]
		public IfcSpatialStructureElement2X3 RelatingStructure
		{
			get { return this.relatingStructure; }
			set { this.relatingStructure = value;}
		}
		#endregion
	}
}
