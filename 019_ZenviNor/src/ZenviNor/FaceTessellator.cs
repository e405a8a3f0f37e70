/*
 * Turns STEP advanced faces whose surface is a knotted B-spline into triangles and outputs them in
 * two shapes. EnumerateTriangles finds the surface data, either on one object or split across the
 * parts of a complex item. It then converts and transforms the control points, samples the surface
 * with BSplineSampler.fcnj and filters out unusable triangles. ReadRepresentations gathers all of
 * a face's triangles into one PathGeometry3, while ReadItems emits each triangle as its own closed
 * GeometryData2. Both re-run the lazy enumeration each time they are called.
 */
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using System.Collections.Generic;
using Color = System.Drawing.Color;

namespace ZenviNor
{
    internal sealed class FaceTessellator : StepGeometryBase
    {
        /// <summary>
        /// Lazy iterator: anything other than a StepAdvancedFace, or a face lacking either surface
        /// part, yields no triangles.
        /// </summary>
        private IEnumerable<Vector3D2[]> EnumerateTriangles(StepRepresentationItem item, Matrix4 transform)
        {
            StepAdvancedFace advancedFace = item as StepAdvancedFace;
            if (advancedFace == null)
            {
                yield break;
            }

            StepBSplineSurface stepBSplineSurface = null;
            StepBSplineSurfaceWithKnots stepBSplineSurfaceWithKnots = null;
            // A direct knotted surface supplies both parts: its StepBSplineSurface for degrees and
            // control points, and itself for knots and multiplicities.
            StepBSplineSurfaceWithKnots bsplineSurfaceWithKnots = advancedFace.Plane as StepBSplineSurfaceWithKnots;
            if (bsplineSurfaceWithKnots != null)
            {
                stepBSplineSurface = bsplineSurfaceWithKnots.StepBSplineSurface;
                stepBSplineSurfaceWithKnots = bsplineSurfaceWithKnots;
            }
            else if (advancedFace.Plane is StepComplexItem complexItem)
            {
                // Scans every part; if several parts share a type, the last one seen is used.
                foreach (StepRepresentationItem item2 in complexItem.Items)
                {
                    if (item2.ItemType == StepItemType.BSplineSurface)
                    {
                        stepBSplineSurface = (StepBSplineSurface)item2;
                    }
                    else if (item2.ItemType == StepItemType.BSplineSurfaceWithKnots)
                    {
                        stepBSplineSurfaceWithKnots = (StepBSplineSurfaceWithKnots)item2;
                    }
                }
            }

            if (stepBSplineSurface == null || stepBSplineSurfaceWithKnots == null)
            {
                yield break;
            }

            List<Vector3D2[]> list = StepGeometryBase.ToPointList(stepBSplineSurface.ControlPointsList);
            for (int i = 0; i < list.Count; i++)
            {
                for (int j = 0; j < list[i].Length; j++)
                {
                    GeometryUtils2.TransformPoint(list[i][j], transform);
                }
            }

            // Takes the U and V degrees and control-point rows from the surface, and the knots and
            // multiplicities from the knotted part; each returned array is treated as a triangle.
            List<Vector3D2[]> list2 = BSplineSampler.fcnj(stepBSplineSurface.UDegree, stepBSplineSurface.VDegree, list, stepBSplineSurfaceWithKnots.UKnots, stepBSplineSurfaceWithKnots.UMultiplicities, stepBSplineSurfaceWithKnots.VKnots, stepBSplineSurfaceWithKnots.VMultiplicities);
            if (list2.Count > 0)
            {
                foreach (Vector3D2[] item3 in list2)
                {
                    // Drops a triangle when IsZero holds for any of its first three vertices or
                    // when IsValidTriangle rejects them.
                    if (!item3[0].IsZero() && !item3[1].IsZero() && !item3[2].IsZero() && StepGeometryBase.IsValidTriangle(item3[0], item3[1], item3[2]))
                    {
                        yield return item3;
                    }
                }
            }
        }

        internal override List<StepItemType> GetSupportedTypes()
        {
            return new List<StepItemType>
     {
      StepItemType.BSplineSurfaceWithKnots,
      StepItemType.ComplexItem
     };
        }

        internal override IEnumerable<NodeBase5> ReadRepresentations(StepRepresentationItem item, StpRenderer renderer, Matrix4 transform)
        {
            // Created only on the first triangle, so a face with no usable triangles yields
            // nothing rather than an empty geometry.
            PathGeometry3 geometry = null;
            foreach (Vector3D2[] triangle in this.EnumerateTriangles(item, transform))
            {
                if (geometry == null)
                {
                    geometry = new PathGeometry3();
                }

                // Wireframe mode adds each triangle as a polyline; any other mode adds it as a
                // point sequence.
                if (renderer.GetRenderMode() == RenderMode3D.Wireframe)
                {
                    geometry.AddPolyline(triangle);
                }
                else
                {
                    geometry.AddPointSequence(triangle);
                }
            }

            if (geometry != null)
            {
                yield return geometry;
            }
        }

        internal override IEnumerable<ConvertedEntity> ReadItems(StepRepresentationItem item, Matrix4 transform)
        {
            // Each triangle becomes a separate closed GeometryData2 with its vertices copied as
            // Point3D and an empty weights list.
            foreach (Vector3D2[] triangle in this.EnumerateTriangles(item, transform))
            {
                GeometryData2 geometryData = new GeometryData2();
                geometryData.SetPoints(new List<Point3D>());
                geometryData.SetClosed(true);
                geometryData.SetWeights(new List<double>());
                GeometryData2 ob = geometryData;
                Vector3D2[] array = triangle;
                foreach (Vector3D2 ob2 in array)
                {
                    ob.GetPoints().Add(new Point3D(ob2));
                }

                yield return ob;
            }
        }
    }
}
