using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

#pragma warning disable 1591
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcSpatialZoneType : IfcSpatialElementType
	{
		private Nullable<IfcSpatialZoneTypeEnum> predefinedType;
		private IfcLabel longName;

		[zkb]
		public Nullable<IfcSpatialZoneTypeEnum> PredefinedType
		{
			get { return predefinedType;}
			set { predefinedType = value;}
		}

		[zkb]
		public IfcLabel LongName
		{
			get { return longName;}
			set { longName = value;}
		}
	}
}
