using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Tendon conduit type defines values and characteristics that are inherent to a group of similar tendon conduits.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTendonConduitType4X3 : IfcReinforcingElementType4X3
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
