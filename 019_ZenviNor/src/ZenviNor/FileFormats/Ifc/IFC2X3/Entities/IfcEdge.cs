using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Direct subtypes of <see cref="IfcTopologicalRepresentationItem"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcEdge : IfcTopologicalRepresentationItem
	{
		private IfcVertex edgeStart;
		private IfcVertex edgeEnd;
		[KeyAttribute]
		public IfcVertex EdgeStart
		{
			get
			{
				return edgeStart;
			}
			set
			{
				edgeStart = value;
			}
		}
		[KeyAttribute]
		public IfcVertex EdgeEnd
		{
			get
			{
				return edgeEnd;
			}
			set
			{
				edgeEnd = value;
			}
		}
	}
}
