using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSpatialZone4X3 : IfcSpatialElement4X3
	{
		private IfcSpatialZoneTypeEnum4X3? predefinedType;

		[EntityAttribute]
		public IfcSpatialZoneTypeEnum4X3? PredefinedType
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
	#endregion

}
