using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMemberType2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcBuildingElementType2X3
	{

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMemberTypeEnum2X3> predefinedType;

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcMemberTypeEnum2X3> PredefinedType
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
