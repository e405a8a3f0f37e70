using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public abstract class IfcSpatialElementType4X3 : IfcTypeProduct4X3
	{
		private IfcLabel4X3 elementType;

		[EntityAttribute]
		public IfcLabel4X3 ElementType
		{
			get
			{
				return this.elementType;
			}

			set
			{
				this.elementType = value;
			}
		}
}
	#endregion

}
