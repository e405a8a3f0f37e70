using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Internal.Common;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.CostResource;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.PresentationDefinitionResource;
using ZenviNor.FileFormats.Ifc.UtilityResource;
using ZenviNor.FileFormats.Ifc.IFC4.Entities.Complex.Common;
using ZenviNor.FileFormats.Ifc.GeometryResource.Common;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities{
/// <summary>
/// An IfcPolyloop is a loop consisting of a set of three or more coplanar points, joined by curve segments.
/// 
/// <para>
/// NOTE The curve segments are defined implicitly by interpreting the loop as a closed polyline joining the points in order, with a curve segment from the last point to the first.
/// </para>
/// </summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
  public class IfcPolyLoop : IfcLoop, ymd 
  {
    IfcCollection<wbz> ymd.@__na7d224642ef99338afdbcb1f()  {
      var @this = this;
      return @this.Polygon.Select<wbz>((IfcCartesianPoint point) => point);
    }
	  /// <summary>
	  /// At least three coplanar 3D points
	  /// </summary>
    [zkb] 
      [yzj(fsyq = typeof(IfcCartesianPoint))]      public IfcCollection<IfcCartesianPoint> Polygon {
      get { return this.polygon;  }
      set { this.polygon = value; }
    }
    private IfcCollection<IfcCartesianPoint> polygon; 

  }
}
