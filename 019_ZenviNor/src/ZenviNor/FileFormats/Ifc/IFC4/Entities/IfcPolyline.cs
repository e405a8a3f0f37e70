using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// An IfcPolyline is simply defined by a set of distinct points, which are connected through straight lines.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPolyline : IfcBoundedCurve, IIfcPointList, IIfcCurve, IIfcBoundedCurveItem, IIfcGeometricItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity {
      IfcCollection<IIfcPoint> IIfcPointList.GetPoints() => Points.Select<IIfcPoint>(a => a);
      private IfcCollection<IfcCartesianPoint> points;
      ///<summary>
      /// List of points of the polyline.
      ///</summary><remarks>
      /// EXAMPLE:  Points ( ( 10., 10. ), (100., 10.), ( 100., 100.), (10., 100.) ) specifies the segmented curve given by the straight line segments (10., 10.) to (100., 10.), (100., 10.) to (100., 100.) and (100., 100.) to ( 10., 100.).
      ///</remarks>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcCartesianPoint))]
      public IfcCollection<IfcCartesianPoint> Points { get => points;  set { points = value; } }

   }
}
