namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.14 IfcRelConnectsElements
	/// 
	/// e.g. Wall in a matching joint with the wall; Beam 2. Wall (the first one is related with Wall3 on the left side of the wall
	/// 
	/// e.g. Wall in a matching joint with the wall; Beam 2. Wall (the second one is related with Wall3 on the right side of the wall)
	/// 
	/// Connectivity between more complex building elements (i.e. not being passive building elements) may be defined by the IfcRelConnectsElements relationship. The RelatingElement and RelatedElement are the connected Building Elements. A ConnectionGeometry may be given by a subtyped IfcConnectionGeometry definition. e.g. Connection between a column a bean, the column being the RelatingElement and the beam being the RelatedElement.
	///  
	/// Connectivity relationships between Physical Building Elements (such as IfcWallStandardCase) may be established using relationship IfcRelConnectsElements. This relationship represents a permanent physical connection between two elements which is achieved during the construction of the building. The RelatingElement and RelatedElement attributes indicate the Ifc-entities for which the connection should be made. 
	/// NOTE Separate relationships are defined to cover additional cases of spatial connections between building elements (i.e. not being passive building elements) which do not define a permanent association. For a more formal sentence: The IfcRelConnectsElements is used for roots only.
	/// It depends on the objects involved how conditions are identified:
	///  Circle with cross: denotes the relative location of two objects in 3D space (either by explicitly provided coordinates, relative placements or relative spatial relationships) 
	///  Point: denotes the surface location (i.e. the border points for the outline of the object) and ConnectionGeometry. 
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsElements2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcConnectionGeometry2X3 connectionGeometry;
 		private IfcElement2X3 relatingElement;
 		private IfcElement2X3 relatedElement;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Optional attribute, If provided, it defines the geometrical constraints of the connection .
		/// </summary>
		[EntityAttribute]
		public IfcConnectionGeometry2X3 ConnectionGeometry
		{
			get { return this.connectionGeometry; }
			set { this.connectionGeometry = value;}
		}
		
		/// <summary>
		/// Reference to a building element that connected with an other building element through a relationship.
		/// The relating element is that element which goes through or has the priority to define the connection. Relating - Related concept is used e.g. at cutting operations (e.g. the relating element uses the downright and the related element takes the rest of that volume) There is an other explanation for using relating - related concept: if independent ownership is used, according to the Arbitration of Disputes from the building contract ownership of the relating element then and only then will prevail in any disputes which can arise from any matched joints.
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RelatingElement
		{
			get { return this.relatingElement; }
			set { this.relatingElement = value;}
		}
		
		/// <summary>
		/// Reference to a building element that connected with an other building element through a relationship
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RelatedElement
		{
			get { return this.relatedElement; }
			set { this.relatedElement = value;}
		}
		#endregion
	}
}
