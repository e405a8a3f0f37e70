using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Exceptions;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IO;
using ZenviNor.FileFormats.Ifc.Reflection;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
   ///<summary>
   /// A tessellated face set whose faces are indexed polygonal faces.
   ///</summary>
   [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
   public class IfcPolygonalFaceSet : IfcTessellatedFaceSet, IIfcPolygonalFaceSetData, IIfcGeometricItem, IIfcRepresentationItem, IIfcEntity, IDrawingEntity {
      private IfcBoolean closed;
      IfcCollection<IIfcIndexedFace> IIfcPolygonalFaceSetData.GetFaces() => Faces.Select<IIfcIndexedFace>(a => (IIfcIndexedFace)a);
      IfcCollection<IfcCollection<IIfcLengthValue>> IIfcPolygonalFaceSetData.GetCoordinates() => Coordinates.CoordList.Select<IfcCollection<IIfcLengthValue>>(a => a.Select<IIfcLengthValue>(b => b));
      bool IIfcPolygonalFaceSetData.IsClosed() => Closed.Value;

      private IfcCollection<IfcIndexedPolygonalFace> faces;
      private IfcCollection<IfcPositiveInteger> pnIndex;
      ///<summary>
      /// If Closed = TRUE : the underlying face set is a polyhedron with inside and outside.
      /// If Closed = FALSE: the underlying face set is an open shell (may be referenced in a surface or shell based model representation).
      ///</summary>
      [IfcPersistentPropertyAttribute]
      public IfcBoolean Closed { get => closed;  set { closed = value; } }

      ///<summary>
      /// List of indexed polygonal faces that describe the polygons in the polygonal face set. A face must have at least three vertices.
      ///</summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcIndexedPolygonalFace))]
      public IfcCollection<IfcIndexedPolygonalFace> Faces { get => faces;  set { faces = value; } }

      ///<summary>
      /// Mapping between actual point or vertex index and the point index numbering as it has been (optionally) assigned in the referenced coordinate list (only optionally used).
      ///</summary>
      [IfcPersistentPropertyAttribute]
      [EntityExpressTypeAttribute(ItemType = typeof(IfcPositiveInteger))]
      public IfcCollection<IfcPositiveInteger> PnIndex { get => pnIndex;  set { pnIndex = value; } }

   }
}
