/*
 * Adds a curve and a sense flag to the start and end vertices inherited from IfcEdge4X3. All four
 * values are independent fields, so changing the curve leaves the vertices and SameSense
 * untouched.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcEdgeCurve4X3 : IfcEdge4X3
	{
		private IfcCurve4X3 edgeGeometry;
		[EntityAttribute]
		public IfcCurve4X3 EdgeGeometry { get => edgeGeometry;  set => edgeGeometry = value; }

		private V::IfcBoolean4X3 sameSense;
		[EntityAttribute]
		public V::IfcBoolean4X3 SameSense { get => sameSense;  set => sameSense = value; }
	}
}
#pragma warning restore CS1591
