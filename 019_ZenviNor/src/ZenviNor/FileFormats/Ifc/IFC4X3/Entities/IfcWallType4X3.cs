using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enumerable = System.Linq.Enumerable;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Entity class for IfcWallType.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWallType4X3 : IfcBuiltElementType4X3
	{
		/// <summary>
		/// The attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWallTypeEnum4X3"/>).
		/// </summary>
		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWallTypeEnum4X3> predefinedType;

		/// <summary>
		/// Gets or sets the value for attribute PredefinedType (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWallTypeEnum4X3"/>).
		/// </summary>
		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWallTypeEnum4X3> PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
	}
}
