using ZenviNor.ImageOptions;
using System.Collections.Generic;

namespace ZenviNor
{
	/// <summary>
	/// This class holds extension methods for geometrical constructs.
	/// </summary>
    internal static class PathConversionExtensions
    {
        /// <summary>
        /// Converts 2-dimensional rectangle to polyline
        /// </summary>
        /// <param name="rect">Target rectangle object</param>
        /// <returns>polyline</returns>
        internal static PathGeometry3 ToPolygon(this PolylineShape rect)
        {
            if (rect == null)
            {
                return null;
            }

            PointF[] pts = rect.GetPoints();
            if (pts.Length == 0)
            {
                return null;
            }
            Vector3D2[] points = new Vector3D2[pts.Length];
            for (int i = 0; i < pts.Length; i++)
            {
                points[i] = new Vector3D2(pts[i].X, pts[i].Y);
            }
            return PathGeometry3.FromPointsAndClosed(points, rect.__nae2a374adac77b060cb4f693());
        }

        /// <summary>
        ///  Converts a 2-dimensional path object to polyline.
        /// </summary>
        /// <param name="path">target path</param>
        /// <returns>polyline</returns>
        internal static PathGeometry3 ToPolygonSet(this CompositeShape path)
        {
            PathGeometry3 res = new PathGeometry3();
            IEnumerable<PathSegment2> figures = path.GetItems();
            foreach (PathSegment2 fig in figures)
            {
                if (fig is PolylineShape)
                {
                    PathGeometry3 rectRes = ToPolygon(fig as PolylineShape);
                    if (rectRes != null)
                        res.AddChild(rectRes);
                }
            }
            res.SetClosed(path.IsClosed());
            return res;
        }

        /// <summary>
        /// Converts the 2-dimensional region to the chain of polylines.
        /// </summary>
        /// <param name="region">target region</param>
        /// <returns>chain of polylines</returns>
        internal static ShapeGroup ToMultiPolygon(this GraphicGroup region)
        {
            ShapeGroup chain = new ShapeGroup();
            foreach (CompositeShape path in region.GetChildren())
            {
                PathGeometry3 newPolyline = ToPolygonSet(path);
                if (newPolyline != null)
                {
                    chain.AddChild(newPolyline);
                }
            }
            return chain;
        }
    }
}
