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
	public  class IfcIrregularTimeSeries : IfcTimeSeries
	{
		private IfcCollection<IfcIrregularTimeSeriesValue> _values;
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		[ZenviNor.FileFormats.Ifc.IfcUtils.Inverse(ElementType = typeof(IfcIrregularTimeSeriesValue))]
		public  IfcCollection<IfcIrregularTimeSeriesValue> Values { get { return this._values;} set { this._values = value; } } 
	}
}
