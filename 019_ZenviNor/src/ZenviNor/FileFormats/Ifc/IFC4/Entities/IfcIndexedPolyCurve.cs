using ZenviNor.FileFormats.Ifc.IfcUtils;
using System.Linq;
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
	public  class IfcIndexedPolyCurve : IfcBoundedCurve, ILengthMeasure, IBoundedCurve, ICurve, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		private IfcCartesianPointList _points;
		private IfcCollection<IfcSegmentIndexSelect> _segments;
		private IfcBoolean _selfIntersect;
		IfcCollection<IfcCollection<IMeasureValue>> ILengthMeasure.GetCoordList()
		{
			IfcCartesianPointList2D cpl = Points as IfcCartesianPointList2D;
			return cpl?.CoordList.Select<IfcCollection<IMeasureValue>>(r => r.Select<IMeasureValue>(c => c));
		}
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcCartesianPointList Points { get { return this._points;} set { this._points = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		[ZenviNor.FileFormats.Ifc.IfcUtils.Inverse(ElementType = typeof(IfcSegmentIndexSelect))]
		public  IfcCollection<IfcSegmentIndexSelect> Segments { get { return this._segments;} set { this._segments = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcBoolean SelfIntersect { get { return this._selfIntersect;} set { this._selfIntersect = value; } } 
	}
}
