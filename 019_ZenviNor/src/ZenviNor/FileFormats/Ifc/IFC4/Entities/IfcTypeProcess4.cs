using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public abstract class IfcTypeProcess4 : IfcTypeObject4
	{
		#region Attributes

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 identification;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier4 Identification { get { return this.identification; } set { this.identification = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 longDescription;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText4 LongDescription { get { return this.longDescription; } set { this.longDescription = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 processType;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 ProcessType { get { return this.processType; } set { this.processType = value; } }
		#endregion
		#region Inverse Attributes

		private bool RelatesToThisProcess(IfcRelAssignsToProcess4 relation) { return (relation.RelatingProcess != null) && (relation.RelatingProcess.Equals(this)); }
		#endregion
	}
}
