using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcOccupant2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcActor2X3
	{

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcOccupantTypeEnum2X3> predefinedType;

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcOccupantTypeEnum2X3> PredefinedType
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
