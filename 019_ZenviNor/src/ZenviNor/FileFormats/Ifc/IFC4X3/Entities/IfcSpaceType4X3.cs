using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSpaceType4X3 : IfcSpatialStructureElementType4X3
	{
		private IfcSpaceTypeEnum4X3? predefinedType;
		private IfcLabel4X3 longName;

		[EntityAttribute]
		public IfcSpaceTypeEnum4X3? PredefinedType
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

		[EntityAttribute]
		public IfcLabel4X3 LongName
		{
			get
			{
				return this.longName;
			}

			set
			{
				this.longName = value;
			}
		}
}
	#endregion

}
