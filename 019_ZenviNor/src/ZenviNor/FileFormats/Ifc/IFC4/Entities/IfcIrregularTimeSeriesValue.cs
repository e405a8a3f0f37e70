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
	public  class IfcIrregularTimeSeriesValue : IfcEntityBase
	{
		private IfcDateTime _timeStamp;
		private IfcCollection<IfcValue> _listValues;
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcDateTime TimeStamp { get { return this._timeStamp;} set { this._timeStamp = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		[ZenviNor.FileFormats.Ifc.IfcUtils.Inverse(ElementType = typeof(IfcValue))]
		public  IfcCollection<IfcValue> ListValues { get { return this._listValues;} set { this._listValues = value; } } 
	}
}
