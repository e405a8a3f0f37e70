using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcTypeResource4 : IfcTypeObject4
	{
		#region Attributes

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 identification;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 Identification { get { return this.identification; } set { this.identification = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 longDescription;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 LongDescription { get { return this.longDescription; } set { this.longDescription = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 resourceType;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 ResourceType { get { return this.resourceType; } set { this.resourceType = value; } }
		#endregion
		#region Inverse Attributes

		private bool RelatesToThisResource(IfcRelAssignsToResource4 relation) { return (relation.RelatingResource != null) && (relation.RelatingResource.Equals(this)); }
		#endregion
	}
}
