using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcTypeProduct4 : IfcTypeObject4
	{
		#region Attributes

		private IfcCollection<IfcRepresentationMap4> representationMaps;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcRepresentationMap4))]
		public IfcCollection<IfcRepresentationMap4> RepresentationMaps { get { return this.representationMaps; } set { this.representationMaps = value; } }
		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 tag;
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel4 Tag { get { return this.tag; } set { this.tag = value; } }
		#endregion
		#region Inverse Attributes

		private bool RelatesToThisProduct(IfcRelAssignsToProduct4 relation) { return (relation.RelatingProduct != null) && (relation.RelatingProduct.Equals(this)); }
		#endregion
	}
}
