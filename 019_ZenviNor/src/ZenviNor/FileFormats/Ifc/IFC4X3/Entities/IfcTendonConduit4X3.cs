using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Definition from IAI: An IfcTendonConduit is a reinforcing element that represents a conduit surrounding certain prestressing tendons during construction (especially in post-tensioning) to prevent the tendon from adhering to the ambient concrete.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTendonConduit4X3 : IfcReinforcingElement4X3
	{
		/// <summary>Attribute PredefinedType</summary>
		[EntityAttribute]
		public IfcTendonConduitTypeEnum4X3? PredefinedType
		{
			get;
			set;
		}
	}
}
