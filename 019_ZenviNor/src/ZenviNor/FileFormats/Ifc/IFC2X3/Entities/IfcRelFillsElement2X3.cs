namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.3 IfcRelFillsElement
	/// e.g. Window; Door; SpaceOccupant1 Wall; Object3D The Entity IfcRelFillsElement has two inherited attributes :GlobalId, OwnerHistory. The use of the inherited attributes has not been documented here. Refer to the online Bsdd of the IAI/building SMART. The use of the Opening creates a pattern of holes into the building wall structure. This pattern of opening in the wall has to be combined with the use of a specific building element type, that fits into that particular opening. In reason of the fact that there might be a collection of windows, doors, etc. which might be placed in any opening (and due to a post event analysis) the actual decision has been made to render these relationships by means of the fill relationship.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelFillsElement2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcOpeningElement2X3 relatingOpeningElement;
 		private IfcElement2X3 relatedBuildingElement;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Opening element (e.g. a hole in the wall) that is filled through a relationship.
		/// </summary>
		[EntityAttribute]
		public IfcOpeningElement2X3 RelatingOpeningElement
		{
			get { return this.relatingOpeningElement; }
			set { this.relatingOpeningElement = value;}
		}
		
		/// <summary>
		/// Building element that fills the hole. e.g. a door.
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RelatedBuildingElement
		{
			get { return this.relatedBuildingElement; }
			set { this.relatedBuildingElement = value;}
		}
		#endregion
	}
}
