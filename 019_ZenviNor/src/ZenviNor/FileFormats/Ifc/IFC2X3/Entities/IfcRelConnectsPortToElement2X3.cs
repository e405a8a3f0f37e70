namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.21 IfcRelConnectsPortToElement
	/// 
	/// The IfcRelConnectsPortToElement establishes a relationship between an Ifc element (e.g., an air terminal), that exposes flow ports, and an IfcDistributionPort. 
	/// NOTE  The IfcRelConnectsPortToElement expresses the assignment of ports to an element, such that ports belong to the element and move with it. For example, an air terminal can expose two ports, one where a hanger is attached, and one where an IfcDuctSegment is attached).
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsPortToElement2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcPort2X3 relatingPort;
 		private IfcElement2X3 relatedElement;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Reference to port that is connected to the element.
		/// </summary>
		[EntityAttribute]
		public IfcPort2X3 RelatingPort
		{
			get { return this.relatingPort; }
			set { this.relatingPort = value;}
		}
		
		/// <summary>
		/// Reference to the element that exposes the distribution port.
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
