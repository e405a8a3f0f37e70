using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary><para>Positions for all vertices shall be provided in a <see cref="IfcCartesianPointList3D4X3"></see>. Each item within this point list shall be referenced by its Cartesian point index within the face definitions of the inheriting entity.</para></summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public abstract class IfcTessellatedFaceSet4X3 : IfcTessellatedItem4X3
	{
		/// <summary>Attribute Coordinates</summary>
		[EntityAttribute]
		public IfcCartesianPointList3D4X3 Coordinates
		{
			get;
			set;
		}
	}
}
