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
	/// Entity class for IfcWellKnownText.
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcWellKnownText4X3 : IfcEntityBase
	{
		/// <summary>
		/// The attribute WellKnownText (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWellKnownTextLiteral4X3"/>).
		/// </summary>
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWellKnownTextLiteral4X3 wellKnownText;

		/// <summary>
		/// Gets or sets the value for attribute WellKnownText (<see cref="ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWellKnownTextLiteral4X3"/>).
		/// </summary>
		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcWellKnownTextLiteral4X3 WellKnownText
		{
			get
			{
				return this.wellKnownText;
			}
			set
			{
				this.wellKnownText = value;
			}
		}

		/// <summary>
		/// The attribute CoordinateReferenceSystem (<see cref="IfcCoordinateReferenceSystem4X3"/>).
		/// </summary>
		private IfcCoordinateReferenceSystem4X3 coordinateReferenceSystem;

		/// <summary>
		/// Gets or sets the value for attribute CoordinateReferenceSystem (<see cref="IfcCoordinateReferenceSystem4X3"/>).
		/// </summary>
		[EntityAttribute]
		public IfcCoordinateReferenceSystem4X3 CoordinateReferenceSystem
		{
			get
			{
				return this.coordinateReferenceSystem;
			}
			set
			{
				this.coordinateReferenceSystem = value;
			}
		}
	}
}
