using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// IfcRoof
	/// </para>
	/// <para>
	/// An element that forms the top cover of a building enclosure or building space.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRoof2X3 : IfcBuildingElement2X3
	{
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRoofTypeEnum2X3> fywt;

		/// <summary>
		/// Value denotes standard pitched, hipped, gambrel, butterfly, skillion, flat, or mansard roof.
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcRoofTypeEnum2X3> ShapeType
		{
			get
			{
				return fywt;
			}
			set
			{
				fywt = value;
			}
		}
	}
}
