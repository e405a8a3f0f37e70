using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcEdgeCurve : IfcEdge
	{
		private IfcCurve edgeGeometry;
		private bool sameSense;
		[KeyAttribute]
		public IfcCurve EdgeGeometry
		{
			get
			{
				return edgeGeometry;
			}
			set
			{
				edgeGeometry = value;
			}
		}
		[KeyAttribute]
		public bool SameSense
		{
			get
			{
				return sameSense;
			}
			set
			{
				sameSense = value;
			}
		}
	}
}
