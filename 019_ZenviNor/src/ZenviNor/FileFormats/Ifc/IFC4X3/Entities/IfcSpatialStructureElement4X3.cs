using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public abstract class IfcSpatialStructureElement4X3 : IfcSpatialElement4X3
	{
		private IfcElementCompositionEnum4X3? compositionType;

		[EntityAttribute]
		public IfcElementCompositionEnum4X3? CompositionType
		{
			get
			{
				return this.compositionType;
			}

			set
			{
				this.compositionType = value;
			}
		}
}
	#endregion

}
