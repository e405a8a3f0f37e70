using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc._Helpers;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Resources;
using ZenviNor.FileFormats.Ifc.IFC4.Select;
using ZenviNor.FileFormats.Ifc.IFC4.SpfReader;
using ZenviNor.FileFormats.Ifc.IFC4.SpfWriter;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Model;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcJunctionBoxType : IfcFlowFittingType
	{
		private IfcJunctionBoxTypeEnum? _predefinedType;
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcJunctionBoxTypeEnum? PredefinedType { get { return this._predefinedType;} set { this._predefinedType = value; } } 
	}
}
