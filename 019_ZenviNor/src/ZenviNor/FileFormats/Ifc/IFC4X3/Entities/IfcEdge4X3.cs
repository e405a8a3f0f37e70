/*
 * Joins two IfcVertex4X3 values, a start and an end, on a subclass of
 * IfcTopologicalRepresentationItem4X3. Each setter stores its value as given, independently of the
 * other, so the two ends can be assigned in either order.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcEdge4X3 : IfcTopologicalRepresentationItem4X3
	{
		private IfcVertex4X3 edgeStart;
		[EntityAttribute]
		public IfcVertex4X3 EdgeStart { get => edgeStart;  set => edgeStart = value; }

		private IfcVertex4X3 edgeEnd;
		[EntityAttribute]
		public IfcVertex4X3 EdgeEnd { get => edgeEnd;  set => edgeEnd = value; }
	}
}
#pragma warning restore CS1591
