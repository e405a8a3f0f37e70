namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.16 IfcRelConnectsWithRealizingElements
	/// 
	/// The ConnectsWithRealizingElements is a specialized version of the IfcRelConnectsElements relationship, which contains not only the RelatingElement and RelatedElement, but also a list of RealizingElements. 
	/// The RealizingElements are additional building elements applied to realize the connection, i.e. the structures relating the elements, that are connected. These additional building elements are used within the geometric description of the connection itself.
	/// It has to be remembered that both of the connected objects have to be BuildingElement-subtyped classes. The connection is not an IfcStructuralConnection but a true Ifc element class. For that reason there will be expected some kind of geometric representation. In reason of that fact standard Ifc-based visualization softwares can be able to interpret such connection element. The connection might be e.g. made of Brick, Concrete or any other physical building elements. Thus the connection element has meaning even for building professional users. Standard Ifc-based visualization applications can show such physical connections.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelConnectsWithRealizingElements2X3	:	IfcRelConnectsElements2X3	
	{
		#region Fields
		private IfcCollection<IfcElement2X3> realizingElements;
 		private IfcLabel2X3 connectionType;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// This is a list of Building Elements that realize the connection. e.g. beam and column are connected by a plate.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcElement2X3))]
		public IfcCollection<IfcElement2X3> RealizingElements
		{
			get { return this.realizingElements; }
			set { this.realizingElements = value;}
		}
		
		/// <summary>
		/// A free format additional descriptor that defines a Type. Refer to Exchange Requirements specifications and Model View Definitions to see how this information is defined.
		/// </summary>
		[EntityAttribute]
		public IfcLabel2X3 ConnectionType
		{
			get { return this.connectionType; }
			set { this.connectionType = value;}
		}
		#endregion
	}
}
