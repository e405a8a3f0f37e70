using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Converts linear-gradient brush data to and from a binary stream. The read and write methods must
/// use the same field order, because the stream carries no field tags.
/// </summary>
internal static class LinearGradientBrushDataCodec
{
    /// <summary>Reads a new instance from the specified <paramref name="reader"/>.</summary>
    public static EmfPlusLinearGradientBrushData ReadLinearGradientBrushData(BinaryReader reader)
    {
        var obj = new EmfPlusLinearGradientBrushData();
        // The flags are read first because the optional data read at the end depends on them.
        obj.BrushDataFlags = (EmfPlusBrushDataFlags)reader.ReadInt32();
        obj.WrapMode = (EmfPlusWrapMode)reader.ReadInt32();
        obj.RectF = RectangleFSerializer2.ReadRectangleF(reader);
        obj.StartArgb32Color = BinaryIntIO.ReadInt(reader);
        obj.EndArgb32Color = BinaryIntIO.ReadInt(reader);

        // Two 32-bit values sit between the end color and the optional data. They are read only to
        // advance the stream and are discarded, so a read followed by a write does not keep them.
        reader.ReadInt32();
        reader.ReadInt32();

        // Which optional blocks follow is decided from the flags read above, so the flags must be
        // read before this call.
        obj.OptionalData = EmfPlusBrushDataSerializer2.ReadLinearGradientBrushOptionalData(obj.BrushDataFlags, reader);

        return obj;
    }

    /// <summary>
    /// Writes object's fields to the specified <paramref name="writer"/>.
    /// </summary>
    public static void WriteLinearGradientBrushData(EmfPlusLinearGradientBrushData obj, BinaryWriter writer)
    {
        writer.Write((int)obj.BrushDataFlags);
        writer.Write((int)obj.WrapMode);
        RectangleFSerializer2.WriteRectangleF(obj.RectF, writer);
        BinaryIntIO.WriteInt(obj.StartArgb32Color, writer);
        BinaryIntIO.WriteInt(obj.EndArgb32Color, writer);
        // Two zero integers fill the two slots that the reader skips, so the output keeps the same
        // byte layout the reader expects.
        writer.Write(0);
        writer.Write(0);
        // The same flags value chooses what optional data is written. If the flags and
        // OptionalData disagree, the output will not match what the reader would decode.
        EmfPlusBrushDataSerializer2.WriteLinearGradientBrushOptionalData(obj.OptionalData, obj.BrushDataFlags, writer);
    }
}

/// <summary>Represents a handler. This class cannot be inherited.</summary>
internal sealed class WmfSetPolyFillModeHandler2 : WmfRecordHandler
{
    /// <summary>Handles the <paramref name="record"/> with the specified <paramref name="player"/>.</summary>
    /// <param name="record">The record.</param>
    /// <param name="isPlaying">if set to <c>true</c> [is playing].</param>
    /// <param name="player">The player.</param>
    public override void ApplyPolyFillMode(WmfObject record, bool isPlaying, IPositionable player)
    {
        // The record arrives as the base WmfObject, so it is narrowed here. Any other record type
        // fails the cast and gives null.
        var setPolyFillMode = record as WmfSetPolyFillMode;

        if (setPolyFillMode == null)
        {
            // The message gives the handler's type name and the type it actually received.
            throw new ArgumentException(GetType().Name + @" accepts '" + "WmfSetPolyFillMode" + @"' but given '" + record.GetType().Name);
        }

        // The record's raw value is cast to EmfPolygonFillMode and mapped to a fill mode, which is
        // then stored on the renderer's graphics state for later fills.
        player.GetRenderer().GetGraphicsState().SetFillMode(EmfEnumMapper.ToFillMode((EmfPolygonFillMode)setPolyFillMode.PolyFillMode));
    }
}

[TagAttribute]
internal sealed class TextShapeConverter
{
    /// <summary>Creates the shapes from the extracted data.</summary>
    public IChildContainer[] CreateShapes(ImageFrameSet[] extractedData)
    {
        var polygons = new List<IChildContainer>();
        // Each created item's count starts where the previous one ended. For example, if the first
        // item gets 1 and its GetFlags returns 3, the next item gets 4.
        int orderContext = 1;

        foreach (var item in extractedData)
        {
            if (item == null)
            {
                continue;
            }

            // A set is converted if it has no palette, or if its source or context color has a
            // non-zero alpha. A palette whose colors are both absent or both fully transparent
            // makes the set be skipped.
            bool shouldExtract = item.GetPalette() == null ||
                (item.GetPalette().GetSource() != null && item.GetPalette().GetSource().GetColor().GetAlpha() != 0) ||
                (item.GetPalette().GetContext() != null && item.GetPalette().GetContext().GetColor().GetAlpha() != 0);

            if (!shouldExtract)
            {
                continue;
            }

            foreach (var points in item.GetFrames())
            {
                var metafilePoints = new ShapeData(points);
                AbstractRecordHandler polygon;

                // A shape that carries a style becomes a text item. Any other shape becomes a
                // polygon, after its contour has been closed where needed.
                if (metafilePoints.GetStyle() != null)
                {
                    polygon = CreateTextItem(metafilePoints);
                }
                else
                {
                    // The contour is closed before the points are copied into the polygon, so the
                    // appended closing point is included.
                    CloseContour(metafilePoints, item);
                    polygon = CreatePolygon(metafilePoints, item.GetPalette());
                }

                polygon.SetCount(orderContext);
                // This assumes every shape handler produced here also implements IChildContainer;
                // the cast below throws otherwise.
                orderContext += polygon.GetFlags();
                polygons.Add((IChildContainer)polygon);
            }
        }

        return polygons.ToArray();
    }

    private void CloseContour(ShapeData metafilePoints, ImageFrameSet item)
    {
        // A shape is closed when it is flagged as closed, or when its palette context color is
        // anything other than WhiteNoAlpha. It then gets its first point appended, unless it
        // already forms a closed loop. The points list must hold at least one point, because index
        // 0 is read.
        ArgbColor brushStyle = ArgbColor.WhiteNoAlpha;

        if (metafilePoints.GetIsClosed() || (item.GetPalette() != null && item.GetPalette().GetContext() != null && item.GetPalette().GetContext().GetColor() != brushStyle))
        {
            if (!metafilePoints.IsClosedLoop())
            {
                metafilePoints.GetPoints().Add(metafilePoints.GetPoints()[0]);
            }
        }
    }

    private AbstractRecordHandler CreateTextItem(ShapeData metafilePoints)
    {
        // The text origin is passed through the style's render transform, so the position is in
        // the same space as the polygon points.
        PointD3 textPosition = ToPoint(metafilePoints.GetStyle().RenderTransform.Transform(metafilePoints.GetStyle().Origin));
        var tempTextField = new TextStyleItem();
        tempTextField.SetLabel(metafilePoints.GetStyle().Text);
        tempTextField.SetFont(textPosition);
        tempTextField.SetLineSpacing(metafilePoints.GetWidth());
        tempTextField.SetColor(metafilePoints.GetStyle().Color);
        // Every "@" character is removed from the family name before it is stored.
        tempTextField.SetStyleName(metafilePoints.GetStyle().Font.FamilyName.Replace(@"@", string.Empty));
        // Only the file-name part of the font file path is kept, and the directory is dropped.
        tempTextField.SetPrimaryFontName(Path.GetFileName(metafilePoints.GetStyle().Font.TrueTypeFont.FileName));
        // The rotation is taken from the transform matrix as atan2(M21, M11) and converted to
        // degrees. For example, M11=1, M21=0 gives 0, and M11=0, M21=1 gives 90.
        tempTextField.SetSpacing(GeometryMath.RadiansToDegrees(Math.Atan2(metafilePoints.GetStyle().RenderTransform.M21, metafilePoints.GetStyle().RenderTransform.M11)));
        return tempTextField;
    }

    private GradientFillBuilder CreatePolygon(ShapeData metafilePoints, ContextPair parent)
    {
        var polygon = new GradientFillBuilder();
        polygon.SetStops(metafilePoints.GetPoints().ToArray());
        polygon.SetParentContext(parent);
        return polygon;
    }

    private PointD3 ToPoint(PointF point)
    {
        return new PointD3(point.X, point.Y);
    }

    /// <summary>
    /// Cuts a polygon into triangles by repeatedly removing the vertex with the smallest angle. It
    /// records that vertex with its two neighbours as a triangle and then recomputes the
    /// neighbours' angles. For n points it gives n-2 triangles. It changes the polygon in place:
    /// angles are written onto the points, and the list shrinks to 2 points.
    /// </summary>
    private List<PointD3[]> Triangulate(ShapeData tmpPolygon)
    {
        double actualSum = 0;
        int currentIndex;
        int prevIndex;
        int nextIndex;
        double angle1, angle2;
        var pointsList = new List<PointD3[]>();

        // searches concave angle
        bool hasConvexVertices = false;

        for (var i = 0; i < tmpPolygon.GetPoints().Count; i++)
        {
            // hasConvexVertices is still false here, so these are the raw angles from
            // CalculateAngle.
            var ang = CalculateAngle(tmpPolygon.GetPoints(), i, hasConvexVertices);
            actualSum += ang;
            tmpPolygon.GetPoints()[i].SetAngle(ang);
        }

        var figureSum = 180d * (tmpPolygon.GetPoints().Count - 2);
        // A simple polygon's interior angles sum to 180*(n-2). If they don't, the raw angles were
        // measured on the outside, and every angle is flipped. For example, the square
        // (0,0),(1,0),(1,1),(0,1) gives 270 at each vertex, and 1080 is not 360, so each becomes
        // 90. The flag then makes later CalculateAngle calls flip too.
        if (!AreAlmostEqual(actualSum, figureSum, 1E-05))
        {
            actualSum = 0;
            foreach (var vertex in tmpPolygon.GetPoints())
            {
                vertex.SetAngle(360 - vertex.GetAngle());
                actualSum += vertex.GetAngle();
                hasConvexVertices = true;
            }
        }

        do
        {
            double currMinAngle = double.MaxValue;
            currentIndex = -1;

            // Finds the first vertex with the strictly smallest angle. On a tie, the earliest
            // index wins.
            for (var i = 0; i < tmpPolygon.GetPoints().Count; i++)
            {
                if (tmpPolygon.GetPoints()[i].GetAngle() >= currMinAngle)
                {
                    continue;
                }

                currMinAngle = tmpPolygon.GetPoints()[i].GetAngle();
                currentIndex = i;
            }

            prevIndex = GetPrevIndex(currentIndex, tmpPolygon.GetPoints().Count);
            nextIndex = GetNextIndex(currentIndex, tmpPolygon.GetPoints().Count);
            pointsList.Add(new[]
            {
                tmpPolygon.GetPoints()[prevIndex],
                tmpPolygon.GetPoints()[currentIndex],
                tmpPolygon.GetPoints()[nextIndex]
            });
            // The removed vertex's angle is taken off the running sum, so the sum can be updated
            // incrementally instead of being recomputed.
            actualSum -= tmpPolygon.GetPoints()[currentIndex].GetAngle();
            tmpPolygon.GetPoints().RemoveAt(currentIndex);

            // After RemoveAt, the old next vertex has moved down to currentIndex. So
            // currentIndex-1, with wrap, is the old previous vertex, and the index after it is the
            // old next vertex. When the last element was removed, the next index wraps to 0.
            prevIndex = GetPrevIndex(currentIndex, tmpPolygon.GetPoints().Count);
            nextIndex = GetNextIndex(prevIndex, tmpPolygon.GetPoints().Count);
            angle1 = CalculateAngle(tmpPolygon.GetPoints(), prevIndex, hasConvexVertices);
            angle2 = CalculateAngle(tmpPolygon.GetPoints(), nextIndex, hasConvexVertices);
            figureSum = 180d * (tmpPolygon.GetPoints().Count - 2);

            // The two neighbours' old angles are swapped for the new ones. If the total no longer
            // matches 180*(count-2), the new pair is taken as measured on the wrong side, and both
            // are flipped to 360 minus themselves.
            actualSum = actualSum - tmpPolygon.GetPoints()[prevIndex].GetAngle() - tmpPolygon.GetPoints()[nextIndex].GetAngle() + angle1 + angle2;

            if (!AreAlmostEqual(actualSum, figureSum, 1E-05))
            {
                actualSum = actualSum - angle1 - angle2;
                angle1 = 360 - angle1;
                angle2 = 360 - angle2;
                actualSum = actualSum + angle1 + angle2;
            }

            tmpPolygon.GetPoints()[prevIndex].SetAngle(angle1);
            tmpPolygon.GetPoints()[nextIndex].SetAngle(angle2);
        }
        while (tmpPolygon.GetPoints().Count > 2); // dissecting

        return pointsList;
    }

    /// <summary>
    /// Relative comparison: the difference is divided by the sum of the magnitudes. For example,
    /// 359.99999 against 360 gives 0.00001/719.99999, about 1.4e-8, which is below 1e-5, so they
    /// count as equal.
    /// </summary>
    private static bool AreAlmostEqual(double num1, double num2, double accuracy)
    {
        double absVal1 = Math.Abs(num1);
        double absVal2 = Math.Abs(num2);

        double delta = Math.Abs(num1 - num2);

        if (num1 == num2)
        {
            return true;
        }

        // When either value is zero, or both are extremely small, the relative ratio is
        // meaningless. The absolute difference is then compared against accuracy scaled by a tiny
        // constant.
        if (num1 == 0 || num2 == 0 || (absVal1 + absVal2 < 2.2250738585072014E-308))
        {
            return delta < accuracy * 2.2250738585072014E-308;
        }

        return delta / Math.Min(absVal1 + absVal2, double.MaxValue) < accuracy;
    }

    private bool BoundsIntersect(ShapeData polygon1, ShapeData polygon2)
    {
        // Axis-aligned bounding-box overlap, with inclusive limits. Boxes that only touch at an
        // edge or corner still count as intersecting.
        if ((polygon2.GetMinPoint().GetX() <= polygon1.GetMaxPoint().GetX() && polygon2.GetMinPoint().GetY() <= polygon1.GetMaxPoint().GetY()) && (polygon2.GetMaxPoint().GetX() >= polygon1.GetMinPoint().GetX() && polygon2.GetMaxPoint().GetY() >= polygon1.GetMinPoint().GetY()))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Puts polygons whose bounding boxes overlap into shared groups, using SelectedIndex as the
    /// group number, where -1 means ungrouped. Only polygons for which GetIsHidden is true and
    /// GetIsLocked is false take part. Each group is the list at that index in
    /// intersectPolygonPairs.
    /// </summary>
    private void GroupIntersectingPolygons(List<List<ShapeData>> intersectPolygonPairs, ShapeData[] PolygonPoints)
    {
        for (int i = 0; i < PolygonPoints.Length; i++)
        {
            ShapeData polygon1 = PolygonPoints[i];
            if (!polygon1.GetIsHidden())
            {
                continue;
            }

            if (polygon1.GetIsLocked())
            {
                continue;
            }

            for (int j = i + 1; j < PolygonPoints.Length; j++)
            {
                ShapeData polygon2 = PolygonPoints[j];
                if (!polygon2.GetIsHidden())
                {
                    continue;
                }

                if (polygon2.GetIsLocked())
                {
                    continue;
                }

                if (!BoundsIntersect(polygon1, polygon2))
                {
                    continue;
                }

                // If neither polygon is grouped yet, a new two-member group is opened and both
                // take its index.
                if (polygon1.GetSelectedIndex() == -1 && polygon2.GetSelectedIndex() == -1)
                {
                    var intersectedPolygons = new List<ShapeData>();
                    intersectedPolygons.Add(polygon1);
                    intersectedPolygons.Add(polygon2);

                    intersectPolygonPairs.Add(intersectedPolygons);

                    int groupIndex = intersectPolygonPairs.Count - 1;
                    polygon2.SetSelectedIndex(groupIndex);
                    polygon1.SetSelectedIndex(groupIndex);
                }
                else if (polygon1.GetSelectedIndex() != -1 && polygon2.GetSelectedIndex() != -1)
                {
                    // If they sit in two different groups, the second group is moved into the
                    // first and its members are relabelled. The emptied list is cleared rather
                    // than removed, so the indices of every other group stay valid.
                    if (polygon1.GetSelectedIndex() != polygon2.GetSelectedIndex())
                    {
                        var tempexistedPolygons = intersectPolygonPairs[polygon1.GetSelectedIndex()];
                        var existedPolygons = intersectPolygonPairs[polygon2.GetSelectedIndex()];

                        tempexistedPolygons.AddRange(existedPolygons);
                        foreach (var item in existedPolygons)
                        {
                            item.SetSelectedIndex(polygon1.GetSelectedIndex());
                        }

                        existedPolygons.Clear();
                    }
                }
                else
                {
                    // If exactly one of them is grouped, the other joins that group.
                    ShapeData existedPolygon = polygon1.GetSelectedIndex() != -1 ? polygon1 : polygon2;
                    ShapeData newInsertedPolygon = polygon1.GetSelectedIndex() == -1 ? polygon1 : polygon2;

                    intersectPolygonPairs[existedPolygon.GetSelectedIndex()].Add(newInsertedPolygon);

                    newInsertedPolygon.SetSelectedIndex(existedPolygon.GetSelectedIndex());
                }
            }

            // A polygon that overlapped nothing still gets its own single-member group, and it is
            // locked so later passes skip it.
            if (polygon1.GetSelectedIndex() == -1)
            {
                var intersectedPolygons = new List<ShapeData>();
                intersectedPolygons.Add(polygon1);
                intersectPolygonPairs.Add(intersectedPolygons);
                polygon1.SetSelectedIndex(intersectPolygonPairs.Count - 1);
                polygon1.SetIsLocked(true);
            }
        }
    }

    /// <summary>
    /// For each pair i&lt;j in a group, finds the closest vertex pair by brute force over all
    /// vertex combinations. The result is kept in three places: the returned list, polygon i's
    /// segments at slot j, and polygon j's segments at slot i. All three refer to the same object,
    /// so later edits to it are seen through each.
    /// </summary>
    private List<BlurParameters> FindNearestPoints(List<ShapeData> intersectedPolygons)
    {
        int i, j;
        ShapeData polygon1, polygon2;
        int point1Index = -1, point2Index = -1;
        double minDistance;
        BlurParameters tempIntersection;
        var intersections = new List<BlurParameters>();

        for (i = 0; i < intersectedPolygons.Count; i++)
        {
            polygon1 = intersectedPolygons[i];
            if (polygon1.GetSegments() == null)
            {
                polygon1.SetSegments(new BlurParameters[intersectedPolygons.Count]);
            }

            for (j = i + 1; j < intersectedPolygons.Count; j++)
            {
                polygon2 = intersectedPolygons[j];
                if (polygon2.GetSegments() == null)
                {
                    polygon2.SetSegments(new BlurParameters[intersectedPolygons.Count]);
                }

                minDistance = double.MaxValue;
                point2Index = -1;
                point1Index = -1;
                for (int k = 0; k < polygon1.GetPoints().Count; k++)
                {
                    PointD3 distance1 = polygon1.GetPoints()[k];
                    for (int l = 0; l < polygon2.GetPoints().Count; l++)
                    {
                        PointD3 distance2 = polygon2.GetPoints()[l];
                        var distance = Math.Sqrt(Math.Pow(distance2.GetX() - distance1.GetX(), 2) + Math.Pow(distance2.GetY() - distance1.GetY(), 2));
                        // With a strict comparison, the first closest pair found is kept on ties.
                        // If either polygon has no points, the indices stay -1 and the distance
                        // stays at MaxValue.
                        if (distance >= minDistance)
                        {
                            continue;
                        }

                        point1Index = k;
                        point2Index = l;
                        minDistance = distance;
                    }
                }

                tempIntersection = new BlurParameters(minDistance, i, point1Index, j, point2Index);
                polygon2.GetSegments()[i] = tempIntersection;
                polygon1.GetSegments()[j] = tempIntersection;
                intersections.Add(tempIntersection);
            }
        }

        return intersections;
    }

    /// <summary>
    /// Remaps a point index after MergePolygons inserted count+2 points after the root point. With
    /// isPrevExist false, an index from the absorbed polygon is mapped into the root. For example,
    /// with root point 3, start 2 and count 4, index 3 maps to 5 and index 0 maps to 6. With
    /// isPrevExist true, root indices past the root point shift by count+2, so 4 maps to 10.
    /// </summary>
    private int ShiftIndex(int index, bool isPrevExist, int intersectedPolygonNextIndex, int intersectedPolygonIndex, int intersectedPolygonpointCount)
    {
        if (!isPrevExist)
        {
            if (index >= intersectedPolygonIndex)
            {
                return index - intersectedPolygonIndex + intersectedPolygonNextIndex + 1;
            }
            else
            {
                return intersectedPolygonNextIndex + 1 + intersectedPolygonpointCount - intersectedPolygonIndex + index;
            }
        }

        return index > intersectedPolygonNextIndex ? index + intersectedPolygonpointCount + 2 : index;
    }

    /// <summary>
    /// Adjusts one pending pair after a merge. It returns true if the pair involves the polygon
    /// just absorbed, and the caller drops it. Before the first merge the indices are -1, so it
    /// returns false before reading intersections, which may still be null at that point.
    /// </summary>
    private bool UpdateIntersection(BlurParameters item, int rootPolygonIndex, int intersectedPolygonIndex, int rootPointIndex, int oldPointIndex, int intersectedPolygonpointCount, BlurParameters[] intersections)
    {
        if (intersectedPolygonIndex < 0)
        {
            return false;
        }

        if (rootPolygonIndex < 0)
        {
            return false;
        }

        if (item.GetWidth() == intersectedPolygonIndex || item.GetDepth() == intersectedPolygonIndex)
        {
            return true;
        }
        else if (item.GetWidth() != rootPolygonIndex && item.GetDepth() != rootPolygonIndex)
        {
            return false;
        }

        // index is the pair's other polygon. intersections holds the absorbed polygon's segments,
        // so this slot is the absorbed polygon's own nearest pair with that same other polygon.
        int index = item.GetWidth() == rootPolygonIndex ? item.GetDepth() : item.GetWidth();
        var tempIntersection = intersections[index];

        // If the absorbed polygon was closer to the other polygon, this pair takes over that
        // distance and those points. The absorbed polygon's point is converted to its new position
        // inside the root.
        if (tempIntersection.GetRadius() < item.GetRadius())
        {
            item.SetRadius(tempIntersection.GetRadius());

            var prevIndex = tempIntersection.GetWidth() == index ? tempIntersection.GetHeight() : tempIntersection.GetQuality();

            var nextIndex = tempIntersection.GetWidth() == intersectedPolygonIndex ? tempIntersection.GetHeight() : tempIntersection.GetQuality();

            nextIndex = ShiftIndex(nextIndex, false, rootPointIndex, oldPointIndex, intersectedPolygonpointCount);

            if (item.GetWidth() == rootPolygonIndex)
            {
                item.SetHeight(nextIndex);
                item.SetQuality(prevIndex);
            }

            if (item.GetDepth() == rootPolygonIndex)
            {
                item.SetHeight(prevIndex);
                item.SetQuality(nextIndex);
            }
        }
        else
        {
            // Otherwise only the root-side point index moves, because the root list grew.
            if (item.GetWidth() == rootPolygonIndex)
            {
                item.SetHeight(ShiftIndex(item.GetHeight(), true, rootPointIndex, oldPointIndex, intersectedPolygonpointCount));
            }

            if (item.GetDepth() == rootPolygonIndex)
            {
                item.SetQuality(ShiftIndex(item.GetQuality(), true, rootPointIndex, oldPointIndex, intersectedPolygonpointCount));
            }
        }

        return false;
    }

    private BlurParameters FindNearestIntersection(List<BlurParameters> intersections, int rootPolygonIndex, int intersectedPolygonIndex, int rootPointIndex, int oldPointIndex, int intersectedPolygonpointCount, BlurParameters[] intersectioned)
    {
        int result = -1;
        double minDistance = double.MaxValue;

        for (int i = 0; i < intersections.Count; i++)
        {
            BlurParameters tmpIntersection = intersections[i];
            // Removed pairs step i back so the element that slides into slot i is not skipped. The
            // surviving pair with the smallest distance is returned.
            if (UpdateIntersection(tmpIntersection, rootPolygonIndex, intersectedPolygonIndex, rootPointIndex, oldPointIndex, intersectedPolygonpointCount, intersectioned))
            {
                intersections.RemoveAt(i);
                i--;
            }
            else
            {
                if (tmpIntersection.GetRadius() < minDistance)
                {
                    minDistance = tmpIntersection.GetRadius();
                    result = i;
                }
            }
        }

        return intersections[result];
    }

    /// <summary>
    /// Splices the intersected polygon into the root at rootPointIndex. Its points are rotated to
    /// start at oldPointIndex and closed by repeating that start, and the root point is duplicated,
    /// so the root grows by count + 2. E.g. intersected [a,b,c,d] with oldPointIndex 2 inserts
    /// c,d,a,b,c after the root point, followed by its copy. The intersected polygon's own list is
    /// left as it was.
    /// </summary>
    private void MergePolygons(List<ShapeData> intersectPolygons, BlurParameters tmp, out int rootPolygonIndex, out int rootPointIndex, out int intersectedPolygonIndex, out int oldPointIndex, out int intersectedPolygonpointCount)
    {
        // These out values describe the merge just done. MergeGroup passes them into the next
        // FindNearestIntersection call so the remaining pairs can be updated.
        rootPolygonIndex = tmp.GetWidth();
        rootPointIndex = tmp.GetHeight();

        intersectedPolygonIndex = tmp.GetDepth();
        oldPointIndex = tmp.GetQuality();
        intersectedPolygonpointCount = intersectPolygons[tmp.GetDepth()].GetPoints().Count;

        ShapeData rootPolygon = intersectPolygons[tmp.GetWidth()];
        ShapeData intersectedPolygon = intersectPolygons[tmp.GetDepth()];

        List<PointD3> Segment1 = new List<PointD3>();
        Segment1.AddRange(intersectedPolygon.GetPoints().GetRange(oldPointIndex, intersectedPolygonpointCount - oldPointIndex));
        Segment1.AddRange(intersectedPolygon.GetPoints().GetRange(0, oldPointIndex));
        Segment1.Add(Segment1[0]);

        // The root point stays at rootPointIndex; the segment and the root point's copy follow it.
        rootPolygon.GetPoints().Insert(rootPointIndex + 1, rootPolygon.GetPoints()[rootPointIndex]);
        rootPolygon.GetPoints().InsertRange(rootPointIndex + 1, Segment1);
    }

    private ShapeData MergeGroup(List<ShapeData> intersectPolygons, List<BlurParameters> intersections)
    {
        // A group of n polygons needs n-1 merges, and each loop pass absorbs one polygon into a
        // root.
        int leftVertex = intersectPolygons.Count;

        int rootPolygonIndex = -1;
        int intersectedPolygonIndex = -1;
        int rootPointIndex = -1;
        int oldPointIndex = -1;
        int intersectedPolygonpointCount = -1;

        BlurParameters[] toDelete = null;
        while (leftVertex > 1)
        {
            var tempIntersec = FindNearestIntersection(intersections, rootPolygonIndex, intersectedPolygonIndex, rootPointIndex, oldPointIndex, intersectedPolygonpointCount, toDelete);
            MergePolygons(intersectPolygons, tempIntersec, out rootPolygonIndex, out rootPointIndex, out intersectedPolygonIndex, out oldPointIndex, out intersectedPolygonpointCount);

            leftVertex--;
            // The absorbed polygon's pair array is kept for the next round, which compares the
            // pairs against the new root.
            toDelete = intersectPolygons[intersectedPolygonIndex].GetSegments();
        }

        // Returns the polygon that was the root in the final merge.
        return intersectPolygons[rootPolygonIndex];
    }

    private bool IsDegenerateTriangle(PointD3[] triangle)
    {
        if (triangle.Length != 3)
        {
            return true;
        }

        // Uses the shoelace area. Only an area of exactly zero counts, for example
        // (0,0),(1,1),(2,2). Collinear points affected by rounding error may not count.
        if (Math.Abs(triangle[0].GetX() * (triangle[1].GetY() - triangle[2].GetY()) + triangle[1].GetX() * (triangle[2].GetY() - triangle[0].GetY()) + triangle[2].GetX() * (triangle[0].GetY() - triangle[1].GetY())) / 2 == 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Wraps only once, so index must be in 0..count. For example, index 0 with count 5 gives 4.
    /// </summary>
    private int GetPrevIndex(int index, int count)
    {
        int prevIndex = index - 1;
        if (prevIndex < 0)
        {
            prevIndex = count + prevIndex;
        }

        return prevIndex;
    }

    private int GetNextIndex(int index, int count)
    {
        int nextIndex = index + 1;
        if (nextIndex >= count)
        {
            nextIndex -= count;
        }

        return nextIndex;
    }

    private double CalculateAngle(List<PointD3> polygon, int currentIndex, bool hasConvexVertices)
    {
        double result;
        int prevIndex = GetPrevIndex(currentIndex, polygon.Count);
        int nextIndex = GetNextIndex(currentIndex, polygon.Count);

        PointD3 prevsVector = new PointD3(polygon[currentIndex].GetX() - polygon[prevIndex].GetX(), polygon[currentIndex].GetY() - polygon[prevIndex].GetY());
        PointD3 nextVector = new PointD3(polygon[nextIndex].GetX() - polygon[currentIndex].GetX(), polygon[nextIndex].GetY() - polygon[currentIndex].GetY());

        // Atan2 is called as (x, y), which gives a bearing measured from the y axis. The result
        // simplifies to bearing(prev) minus bearing(next) plus 180, kept within 0..360. For
        // example, the square walked (0,0),(0,1),(1,1),(1,0) gives 90 at (0,1).
        double prevAngle = 180 - Math.Atan2(prevsVector.GetX(), prevsVector.GetY()) * (180 / Math.PI);
        result = 180 - Math.Atan2(nextVector.GetX(), nextVector.GetY()) * (180 / Math.PI) - prevAngle + 180;

        if (result > 360)
        {
            result -= 360;
        }
        else if (result < 0)
        {
            result += 360;
        }

        // Flips the value to the angle on the other side, to match the orientation that
        // Triangulate chose.
        if (hasConvexVertices)
        {
            result = 360 - result;
        }

        return result;
    }

    /// <summary>
    /// Intersects segment AB with segment CD using parameters t along AB and u along CD. Parallel
    /// or collinear segments give a zero denominator and return null.
    /// </summary>
    private PointD3 GetIntersectionPoint(PointD3 pointA, PointD3 pointB, PointD3 pointC, PointD3 pointD)
    {
        double t;
        PointD3 intersectionPoint = null;

        double denominator = ((pointA.GetX() - pointB.GetX()) * (pointC.GetY() - pointD.GetY())) - ((pointA.GetY() - pointB.GetY()) * (pointC.GetX() - pointD.GetX()));
        if (denominator == 0)
        {
            return null;
        }

        double u = -(((pointA.GetX() - pointB.GetX()) * (pointA.GetY() - pointC.GetY())) - ((pointA.GetY() - pointB.GetY()) * (pointA.GetX() - pointC.GetX()))) / denominator;
        t = ((pointA.GetX() - pointC.GetX()) * (pointC.GetY() - pointD.GetY()) - (pointA.GetY() - pointC.GetY()) * (pointC.GetX() - pointD.GetX())) / denominator;

        // The limits are exclusive, so segments that meet only at an endpoint return null. For
        // example, A(0,0), B(2,2), C(0,2), D(2,0) gives t=u=0.5 and the point (1,1).
        if (t > 0 && t < 1 && u > 0 && u < 1)
        {
            intersectionPoint = new PointD3(pointA.GetX() + (t * (pointB.GetX() - pointA.GetX())), pointA.GetY() + (t * (pointB.GetY() - pointA.GetY())));
        }

        return intersectionPoint;
    }
}

[TagAttribute]
internal sealed class ShapeFactory5 : IBuilderProvider
{
    /// <summary>
    /// Returns a new ItemCollection2 on each call.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new ItemCollection2();
    }
}

[TagAttribute]
internal sealed class PolygonFactory : IBuilderProvider
{
    /// <summary>
    /// Returns a new SectionSettings on each call.
    /// </summary>
    public EntityWithChildren GetBuilder()
    {
        return new SectionSettings();
    }
}
