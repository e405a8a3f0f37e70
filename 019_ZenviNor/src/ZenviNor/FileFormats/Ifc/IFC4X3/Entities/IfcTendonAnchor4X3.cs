using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Definition from IAI: An IfcTendonAnchor is a reinforcing element that represents an anchor device used for anchoring prestressing tendons used in prestressed concrete.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcTendonAnchor4X3 : IfcReinforcingElement4X3
	{
		/// <summary>Attribute PredefinedType</summary>
		[EntityAttribute]
		public IfcTendonAnchorTypeEnum4X3? PredefinedType
		{
			get;
			set;
		}
	}
}
