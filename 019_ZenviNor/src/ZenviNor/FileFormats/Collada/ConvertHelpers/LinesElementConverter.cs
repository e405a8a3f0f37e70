/*
 * Turns a Collada lines element into drawable shapes, and separately works out the bounds of the
 * same points. ReadNode and TryReadInputs follow the same steps. Each parses the primitive index
 * list and derives the per-vertex stride from the inputs' offsets. Each checks that the last index
 * it will read lies inside the list, then reads two points per line through
 * ColladaHelper.ReadInputVector and applies the holder's controller matrix when there is one.
 * ReadNode adds one shape group per line to the container, while TryReadInputs reduces all the
 * points to a min and a max.
 */
namespace ZenviNor.FileFormats.Collada.ConvertHelpers
{
	using System;
	using System.Collections.Generic;
	using ZenviNor.FileFormats.Collada.FileParser.Elements;
	using ZenviNor.Primitives;

	/// <summary>
	/// Converts lines elements into drawing shapes.
	/// </summary>
	internal sealed class LinesElementConverter : ColladaReaderBase
    {
        internal override void ReadNode(
            ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
        {
            // Missing collada data, a null holder or a container that is not a VisitableNode2 ends
            // the read with nothing added.
            if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
                return;

            Lines lines = (holder).Element() as Lines;
            if (lines == null || lines.Primitives == null || lines.Count <= 0 || lines.Input == null)
                return;

            ShapeGroup poly;
            // The material may be null; below it only decides whether pen settings are attached
            // and which PointSequence3 constructor is used.
            ArgbColor3 material = ResolveTargetById(builder, holder, lines.Material, collada);
            Matrix4 matrix = GetControllerOf(holder);

            var polyIndexes = ColladaSourceReader.cstv((lines.Primitives).Text);
            if (polyIndexes.Length == 0)
                return;

            // offsetCount ends as the largest input offset plus one, which is the number of
            // indices each vertex takes in the interleaved list; inputs at offsets 0 and 1 give 2.
            // The input whose semantic equals the resource string supplies the offset and source
            // used for the points. If several inputs match, the last one wins; if none matches,
            // the offset stays 0 and the source stays empty.
            ulong offsetCount = 1;
            ulong sourceOffset = 0;
            string sourceStr = string.Empty;
            foreach (InputLocalOffset input in lines.Input)
            {
                offsetCount = Math.Max(offsetCount, input.Offset + 1);
                if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
                {
                    sourceOffset = input.Offset;
                    sourceStr = input.Source;
                }
            }

            // Line i reads vertices 2i and 2i+1, so the highest index touched is
            // (2*Count-1)*offsetCount+sourceOffset. Example: Count 2, stride 2 and offset 0 give
            // 3*2+0 = 6, so the list needs at least 7 entries or the element is skipped.
            if ((lines.Count * 2 - 1) * offsetCount + sourceOffset > (ulong)(polyIndexes.Length - 1))
                return;

            for (ulong i = 0; i < lines.Count; i++)
            {
                // Each line gets its own group, path and point sequence, so an element with Count
                // lines adds Count children to the container.
                poly = new ShapeGroup();
                if(material!=null)
                    poly.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(material, 0));

                Vector3D2[] points = new Vector3D2[2];
                points[0] = ColladaHelper.ReadInputVector(polyIndexes[(i * 2) * offsetCount + sourceOffset], sourceStr, collada);
                points[1] = ColladaHelper.ReadInputVector(polyIndexes[((i * 2) + 1) * offsetCount + sourceOffset], sourceStr, collada);

                // A point that cannot be read stops the method, and groups already added for
                // earlier lines stay in the container.
                if (points[0] == null || points[1] == null)
                    return;

                if (matrix != null)
                {
                    // Each point goes through a Point3D whose gjmq call receives the matrix, and
                    // the coordinates read back from it replace the entry before the point
                    // sequence is built.
                    for (int j = 0; j < points.Length; j++)
                    {
                        var pointInfo = new Point3D(points[j]);
                        pointInfo.gjmq(matrix);
                        points[j] = new Vector3D2(pointInfo.X, pointInfo.Y, pointInfo.Z);
                    }
                }

                PointSequence3 line;
                if (material == null)
                    line = new PointSequence3(points);
                else
                    line = new PointSequence3(points, material);
                PathGeometry3 commonProps = new PathGeometry3();
                poly.AddChild(commonProps);
                commonProps.AddChild(line);
                container.AddChild(poly);
            }

        }

        internal override bool TryReadInputs(
            ElementHolder holder, Collada collada, out Vector3D2 min, out Vector3D2 max)
        {
            // Both outs stay null on every false return; true is only returned after the bounds
            // have been filled.
            min = null;
            max = null;
            if (collada == null || collada.Items == null || holder == null)
                return false;

            Lines lines = (holder).Element() as Lines;
            if (lines == null || lines.Primitives == null || lines.Count <= 0 || lines.Input == null)
                return false;

            Matrix4 matrix = GetControllerOf(holder);
            var polyIndexes = ColladaSourceReader.cstv((lines.Primitives).Text);
            if (polyIndexes.Length == 0)
                return false;

            ulong offsetCount = 1;
            ulong sourceOffset = 0;
            string sourceStr = string.Empty;
            foreach (InputLocalOffset input in lines.Input)
            {
                offsetCount = Math.Max(offsetCount, input.Offset + 1);
                if (input.Semantic.Equals(ResourceStrings2.GetString(-923304716), StringComparison.InvariantCulture))
                {
                    sourceOffset = input.Offset;
                    sourceStr = input.Source;
                }
            }

            if ((lines.Count * 2 - 1) * offsetCount + sourceOffset > (ulong)(polyIndexes.Length - 1))
                return false;

            // Points are collected first and the matrix is applied to all of them in one pass
            // afterwards, so the bounds cover the same matrix-applied coordinates that ReadNode
            // draws.
            List<Point3D> pointList = new List<Point3D>();

            for (ulong i = 0; i < lines.Count; i++)
            {
                Vector3D2 p0 = ColladaHelper.ReadInputVector(polyIndexes[(i * 2) * offsetCount + sourceOffset], sourceStr, collada);
                Vector3D2 p1 = ColladaHelper.ReadInputVector(polyIndexes[((i * 2) + 1) * offsetCount + sourceOffset], sourceStr, collada);

                // Unlike ReadNode, which keeps what it has drawn so far, an unreadable point here
                // discards the whole result.
                if (p0 == null || p1 == null)
                    return false;

                pointList.Add(new Point3D(p0));
                pointList.Add(new Point3D(p1));
            }

            if (matrix != null)
            {
                for (int i = 0; i < pointList.Count; i++)
                    pointList[i].gjmq(matrix);
            }

            Point3D point0, point1;
            ColladaHelper.ComputeBounds(pointList.ToArray(), out point0, out point1);
            if (point0 == null || point1 == null)
                return false;

            min = new Vector3D2(point0.X, point0.Y, point0.Z);
            max = new Vector3D2(point1.X, point1.Y, point1.Z);


            return true;
        }



    }
}
