namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.8  IfcRelConnectsPorts
	/// 
	/// The IfcRelConnectsPorts establishes a connection between two distribution ports that are exposed by objectified relationships (IfcRelConnectsElements and IfcRelConnectsWithRealizingElements), that manifests the flow, and thus are part of the distribution system.
	/// NOTE  Ports that are connected to an element are not described using this relationship.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsPorts2X3	:	IfcRelConnects2X3	
	{
		#region Fields
		private IfcPort2X3 relatingPort;
 		private IfcPort2X3 relatedPort;
 		private IfcElement2X3 realizingElement;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// Reference to the distribution port that conveys the flow.
		/// </summary>
		[EntityAttribute]
		public IfcPort2X3 RelatingPort
		{
			get { return this.relatingPort; }
			set { this.relatingPort = value;}
		}
		
		/// <summary>
		/// Reference to the distribution port that accepts the flow
		/// </summary>
		[EntityAttribute]
		public IfcPort2X3 RelatedPort
		{
			get { return this.relatedPort; }
			set { this.relatedPort = value;}
		}
		
		/// <summary>
		/// Optional reference to element that realizes the connection. For example, the flow may be via a flexible duct, and the element would be the actual flexible duct.
		/// </summary>
		[EntityAttribute]
		public IfcElement2X3 RealizingElement
		{
			get { return this.realizingElement; }
			set { this.realizingElement = value;}
		}
		#endregion
	}
}
