using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcStairFlightType : IfcBuildingElementType
	{
		private Nullable<IfcStairFlightTypeEnum> predefinedType;

		[zkb]
		public Nullable<IfcStairFlightTypeEnum> PredefinedType
		{
			get { return predefinedType;}
			set { predefinedType = value;}
		}
	}
}
