/*
 * Serialises drawing entities into tagged code/value pairs on a StreamContainer, mostly through
 * AddMandatoryEntityData and WriteValue. The pairs land in the order the calls are made, so the
 * call order in each method is the layout of the output. WriteHatchBoundaries branches per
 * boundary path: polyline paths write their vertices directly, and edge paths send each edge to
 * WriteLwPolyline, WriteLine, WriteArc or WriteEllipse by its runtime type. WriteBlockRecord wraps
 * a run of child objects between fixed opening and closing pairs. Each child writes itself by
 * being handed this writer and the same StreamContainer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using CadAcadVersion = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion;

internal sealed partial class CadDxfWriter : IFinalizable
{
    #region Methods

    /// <summary>
    /// Write header entity data
    /// </summary>
    /// <param name="header"></param>
    /// <param name="streamContainer"></param>
    private void WriteHeader(CadEntityWithHandles header, StreamContainer streamContainer)
    {
        // The header argument must be a DimensionEntity2. The `as` cast gives null for any other
        // type, and the first member call on entity two lines below then throws
        // NullReferenceException.
        DimensionEntity2 entity = header as DimensionEntity2;
        this.AddMandatoryEntityData(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677275), CadAcadVersion.NONE, 3, 1);
        // The entity header goes out right after the fixed opening pair and before any geometry.
        // It takes two string values, each read through GetValue52 on entity objects.
        this.WriteEntityHeader(header, streamContainer, entity.GetHandleC().GetValue52(), StringTable.GetString(1522672091), entity.GetDataValueC().GetValue52(), false);

        // 10
        this.AddMandatoryEntityData(streamContainer, 10.ToString(), this.FormatValue(entity.GetFirstPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // Each 2D point is written as an X code followed by a Y code ten higher: 10/20 here, then
        // 11/21 and so on up to 15/25 for the sixth point.
        this.AddMandatoryEntityData(streamContainer, 20.ToString(), this.FormatValue(entity.GetFirstPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 11
        this.AddMandatoryEntityData(streamContainer, 11.ToString(), this.FormatValue(entity.GetSecondPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // The second point follows the same pairing, with code 11 for X and 21 for Y.
        this.AddMandatoryEntityData(streamContainer, 21.ToString(), this.FormatValue(entity.GetSecondPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 12
        this.AddMandatoryEntityData(streamContainer, 12.ToString(), this.FormatValue(entity.GetThirdPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // The pattern continues with 12/22 for the third point. The group codes rise by one per
        // point, so swapping two getters moves a coordinate to another point's code.
        this.AddMandatoryEntityData(streamContainer, 22.ToString(), this.FormatValue(entity.GetThirdPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 13
        this.AddMandatoryEntityData(streamContainer, 13.ToString(), this.FormatValue(entity.GetFourthPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // The fourth point is written under codes 13 and 23.
        this.AddMandatoryEntityData(streamContainer, 23.ToString(), this.FormatValue(entity.GetFourthPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 14
        this.AddMandatoryEntityData(streamContainer, 14.ToString(), this.FormatValue(entity.GetFifthPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // The fifth point is written under codes 14 and 24.
        this.AddMandatoryEntityData(streamContainer, 24.ToString(), this.FormatValue(entity.GetFifthPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 15
        this.AddMandatoryEntityData(streamContainer, 15.ToString(), this.FormatValue(entity.GetSixthPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        // The sixth point is written under codes 15 and 25. This is the last 2D pair before the 3D
        // vectors.
        this.AddMandatoryEntityData(streamContainer, 25.ToString(), this.FormatValue(entity.GetSixthPoint().GetY()), CadAcadVersion.NONE, 3, 1);

        // 16
        this.AddMandatoryEntityData(streamContainer, 16.ToString(), this.FormatValue(entity.GetFirstVector().GetX()), CadAcadVersion.NONE, 3, 1);
        // The vectors carry a Z as well. The Y code is the X code plus 10 and the Z code is the X
        // code plus 20, so the first vector uses 16/26/36.
        this.AddMandatoryEntityData(streamContainer, 26.ToString(), this.FormatValue(entity.GetFirstVector().GetY()), CadAcadVersion.NONE, 3, 1);
        // The Z component is the only part that differs from the 2D point pattern above.
        this.AddMandatoryEntityData(streamContainer, 36.ToString(), this.FormatValue(entity.GetFirstVector().GetZ()), CadAcadVersion.NONE, 3, 1);

        // 17
        this.AddMandatoryEntityData(streamContainer, 17.ToString(), this.FormatValue(entity.GetSecondVector().GetX()), CadAcadVersion.NONE, 3, 1);
        // The second vector follows the same three-code pattern with 17/27/37.
        this.AddMandatoryEntityData(streamContainer, 27.ToString(), this.FormatValue(entity.GetSecondVector().GetY()), CadAcadVersion.NONE, 3, 1);
        // The second vector's Z goes under code 37, ending the vector block before the single
        // value at code 40.
        this.AddMandatoryEntityData(streamContainer, 37.ToString(), this.FormatValue(entity.GetSecondVector().GetZ()), CadAcadVersion.NONE, 3, 1);

        // 40
        this.AddMandatoryEntityData(streamContainer, 40.ToString(), this.FormatValue(entity.GetReferenceF()), CadAcadVersion.NONE, 3, 1);

        // From here, values are written either through WriteValue or, for selected items, through
        // WriteAttribute against the header's EntityTable. The sequence is fixed and must not be
        // reordered.
        this.WriteValue(streamContainer, entity.GetReferenceC());
        this.WriteValue(streamContainer, entity.GetReferenceB());
        this.WriteValue(streamContainer, entity.GetReferenceD());
        this.WriteValue(streamContainer, entity.GetReferenceE());
        // This value goes through WriteAttribute with the header's EntityTable and an attribute
        // key, instead of through WriteValue. It sits between the fourth and fifth WriteValue
        // calls of this run.
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad045, this.FormatValue(entity.GetReferenceA()), StringTable.GetString(1522672091));
        this.WriteValue(streamContainer, entity.GetReferenceG());
        this.WriteValue(streamContainer, entity.GetReferenceH());
        this.WriteValue(streamContainer, entity.GetDataValueI());
        this.WriteValue(streamContainer, entity.GetDataValueD());

        // One code-331 pair is written per entry in the first handle list. An empty list writes
        // nothing here.
        foreach (CadStringEntry handle in entity.GetHandleList())
        {
            // The entry is cast to CadObjectBase so that the FormatValue overload for objects is
            // the one chosen.
            this.AddMandatoryEntityData(streamContainer, 331.ToString(), this.FormatValue((CadObjectBase)handle), CadAcadVersion.NONE, 3, 1);
        }

        // The second handle list is written the same way under code 441. It is always written
        // after all of the 331 entries.
        foreach (CadStringEntry handle in entity.GetHandleListB())
        {
            this.AddMandatoryEntityData(streamContainer, 441.ToString(), this.FormatValue((CadObjectBase)handle), CadAcadVersion.NONE, 3, 1);
        }

        // This attribute comes right after both handle lists and before the next run of data
        // values.
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad001, this.FormatValue((CadObjectBase)entity.GetHandleD()), StringTable.GetString(1522672091));
        this.WriteValue(streamContainer, entity.GetDataValueE());
        this.WriteValue(streamContainer, entity.GetDataValueJ());
        this.WriteValue(streamContainer, entity.GetDataValueK());
        this.WriteValue(streamContainer, entity.GetDataValueF());
        this.WriteValue(streamContainer, entity.GetDataValueL());
        this.WriteValue(streamContainer, entity.GetDataValueM());
        this.WriteValue(streamContainer, entity.GetDataValueH());
        this.WriteValue(streamContainer, entity.GetDataValueA());

        // The third, fourth and fifth vectors are written component by component through
        // WriteValue, X then Y then Z. No explicit group code is passed for these components.
        this.WriteValue(streamContainer, entity.GetThirdVector().GetXValue());
        this.WriteValue(streamContainer, entity.GetThirdVector().GetYValue());
        this.WriteValue(streamContainer, entity.GetThirdVector().GetZValue());

        // The fourth vector's three components follow the third vector's, again in X, Y, Z order.
        this.WriteValue(streamContainer, entity.GetFourthVector().GetXValue());
        this.WriteValue(streamContainer, entity.GetFourthVector().GetYValue());
        this.WriteValue(streamContainer, entity.GetFourthVector().GetZValue());

        // The fifth vector is the last of the three component-wise vectors written before the
        // attributes below.
        this.WriteValue(streamContainer, entity.GetFifthVector().GetXValue());
        this.WriteValue(streamContainer, entity.GetFifthVector().GetYValue());
        this.WriteValue(streamContainer, entity.GetFifthVector().GetZValue());

        // These two handles go through WriteAttribute with consecutive attribute keys, each cast
        // to CadObjectBase for formatting.
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad345, this.FormatValue((CadObjectBase)entity.GetHandleE()), StringTable.GetString(1522672091));
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad346, this.FormatValue((CadObjectBase)entity.GetHandleF()), StringTable.GetString(1522672091));
        this.WriteValue(streamContainer, entity.GetDataValueN());
        this.WriteValue(streamContainer, entity.GetReferenceI());
        // This data value is formatted directly and then routed through WriteAttribute, unlike the
        // neighbouring values written with WriteValue.
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad170, this.FormatValue(entity.GetDataValueO()), StringTable.GetString(1522672091));
        // Two more handles follow as a pair of attribute writes.
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad332, this.FormatValue((CadObjectBase)entity.GetHandleG()), StringTable.GetString(1522672091));
        this.WriteAttribute(header.EntityTable, streamContainer, CadEntityAttribute.Cad333, this.FormatValue((CadObjectBase)entity.GetHandleH()), StringTable.GetString(1522672091));
        // The rest of the entity's values follow in a fixed order through WriteValue.
        this.WriteValue(streamContainer, entity.GetHandleI());
        this.WriteValue(streamContainer, entity.GetDataValueB());
        this.WriteValue(streamContainer, entity.GetDataValueP());
        this.WriteValue(streamContainer, entity.GetFlagValue());
        this.WriteValue(streamContainer, entity.GetDataValueQ());
        this.WriteValue(streamContainer, entity.GetReferenceK());
        this.WriteValue(streamContainer, entity.GetReferenceJ());
        this.WriteValue(streamContainer, entity.GetDataValueR());
        this.WriteValue(streamContainer, entity.GetExtraValue());
        this.WriteValue(streamContainer, entity.GetEntityHandle());
        this.WriteValue(streamContainer, entity.GetHandleJ());

        // Extended data is written last, after every entity-specific value, using the entity's own
        // header object.
        this.WriteExtendedData(streamContainer, entity.GetHeader());
    }

    /// <summary>
    /// The method writes an opening pair and a second fixed pair, then every cached object of the
    /// image, then the layers of each sub-image, then a closing pair.
    /// </summary>
    private void WriteBlockRecord(StreamContainer streamContainer, EldeTix image)
    {
        // The two opening pairs must come before any child object so that the children sit inside
        // this block.
        this.AddMandatoryEntityData(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522678455), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, StringTable.GetString(1522929846), StringTable.GetString(1522685220), CadAcadVersion.NONE, 3, 1);

        // Each cached object serialises itself. It receives this writer and the same
        // StreamContainer, so its pairs are added inline at this point of the stream.
        foreach (INodeBase cachedObject in image.GetCachedObjects())
        {
            cachedObject.WriteToStream(this, streamContainer);
        }

        // A null subImages collection is skipped, and only the cached objects appear between the
        // opening and closing pairs.
        if (image.subImages != null)
        {
            foreach (IDocumentSettings subImage in image.subImages)
            {
                // The layers of every sub-image are written in collection order, after all cached
                // objects of the image.
                foreach (INodeBase layer in subImage.GetLayers())
                {
                    layer.WriteToStream(this, streamContainer);
                }
            }
        }

        // The closing pair is written even when there were no cached objects or sub-images.
        this.AddMandatoryEntityData(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677702), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// Each definition line is written as a fixed block. It holds the scale under 53, the filter
    /// X/Y under 43/44 and the fallback X/Y under 45/46. After those come a count under 79 and then
    /// that many weights under code 49.
    /// </summary>
    internal void WriteHatchPaths(List<ITransformParams> definitionLines, StreamContainer streamContainer)
    {
        foreach (ITransformParams definitionLine in definitionLines)
        {
            // These codes are formatted with the invariant culture, so the group code text does
            // not vary with the current culture.
            this.AddMandatoryEntityData(streamContainer, 53.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetScale()), CadAcadVersion.NONE, 3, 1);

            this.AddMandatoryEntityData(streamContainer, 43.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetFilter().GetX()), CadAcadVersion.NONE, 3, 1);

            this.AddMandatoryEntityData(streamContainer, 44.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetFilter().GetY()), CadAcadVersion.NONE, 3, 1);

            this.AddMandatoryEntityData(streamContainer, 45.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetFallback().GetX()), CadAcadVersion.NONE, 3, 1);

            this.AddMandatoryEntityData(streamContainer, 46.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetFallback().GetY()), CadAcadVersion.NONE, 3, 1);

            // GetFlags doubles as the number of weights that follow.
            this.AddMandatoryEntityData(streamContainer, 79.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetFlags()), CadAcadVersion.NONE, 3, 1);

            // For example, with GetFlags() equal to 2, two code-49 pairs are written, holding
            // GetWeights()[0] and then GetWeights()[1]. A weights collection shorter than
            // GetFlags() makes the indexer fail.
            for (int i = 0; i < definitionLine.GetFlags(); i++)
            {
                this.AddMandatoryEntityData(streamContainer, 49.ToString(CultureInfo.InvariantCulture), this.FormatValue(definitionLine.GetWeights()[i]), CadAcadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// For each boundary path, the method writes its type under 92, then either polyline data or
    /// edge data, then a count under 97, then one code-330 pair per name.
    /// </summary>
    internal void WriteHatchBoundaries(List<IListStore> paths, StreamContainer streamContainer)
    {
        foreach (IListStore path in paths)
        {
            // The path type is taken from GetCapacity. The same value is written under code 92 and
            // then tested to choose the branch.
            int pathType = path.GetCapacity();

            // 92 path type flags
            this.AddMandatoryEntityData(streamContainer, 92.ToString(CultureInfo.InvariantCulture), this.FormatValue(path.GetCapacity()), CadAcadVersion.NONE, 3, 1);

            // Only bit value 2 decides the branch. For example, a type of 3 gives 3 & 2 = 2 and
            // takes the polyline branch, while a type of 1 gives 0 and takes the edge branch.
            if ((pathType & 2) == 2)
            {
                // Every item of a polyline path is treated as a GrowableBuffer. Its hidden and
                // locked states go under 72 and 73 and its capacity under 93, ahead of the
                // vertices.
                foreach (GrowableBuffer polyline in path.GetItems())
                {
                    // 72
                    this.AddMandatoryEntityData(streamContainer, 72.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.IsHidden()), CadAcadVersion.NONE, 3, 1);

                    // 73
                    this.AddMandatoryEntityData(streamContainer, 73.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.IsLocked()), CadAcadVersion.NONE, 3, 1);

                    // 93
                    this.AddMandatoryEntityData(streamContainer, 93.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetCapacity()), CadAcadVersion.NONE, 3, 1);

                    // Only items of type CadSplineFitPoint write anything. Any other item type is
                    // passed over without output.
                    foreach (INodeBase item in polyline.GetItems())
                    {
                        // Each vertex writes its X under 10 and its Y under 20, then its bulge
                        // through WriteValue, so the bulge always follows its own vertex.
                        if (item is CadSplineFitPoint vertex)
                        {
                            this.AddMandatoryEntityData(streamContainer, 10.ToString(CultureInfo.InvariantCulture), this.FormatValue(vertex.GetPoint().GetX()), CadAcadVersion.NONE, 3, 1);
                            this.AddMandatoryEntityData(streamContainer, 20.ToString(CultureInfo.InvariantCulture), this.FormatValue(vertex.GetPoint().GetY()), CadAcadVersion.NONE, 3, 1);
                            this.WriteValue(streamContainer, vertex.GetBulge());
                        }
                    }
                }
            }
            else
            {
                // In the edge branch, each edge list writes its capacity under 93 and then one
                // entry per edge.
                foreach (EntityBlockList edges in path.GetItems())
                {
                    // 93
                    this.AddMandatoryEntityData(streamContainer, 93.ToString(CultureInfo.InvariantCulture), this.FormatValue(edges.GetCapacity()), CadAcadVersion.NONE, 3, 1);

                    // When an edge list has no items, the loop body never runs and the length
                    // check below is never made.
                    for (int i = 0; i < edges.GetItems().Count; i++)
                    {
                        // The edges and the parallel GetItems2 list must have the same length,
                        // because the edge code at index i is read from GetItems2. The check is
                        // repeated on every pass and throws on a mismatch.
                        if (edges.GetItems().Count != edges.GetItems2().Count)
                        {
                            throw new Exception(StringTable.GetString(1522685205));
                        }

                        // 72
                        this.AddMandatoryEntityData(streamContainer, 72.ToString(CultureInfo.InvariantCulture), this.FormatValue(edges.GetItems2()[i]), CadAcadVersion.NONE, 3, 1);

                        // The edge writer is chosen by runtime type, tested in order:
                        // SplineEntity, then CadLine, CadArc and CadEllipse. An edge matching none
                        // of them gets only its 72 pair.
                        if (edges.GetItems()[i] is SplineEntity spline)
                        {
                            // A spline edge is written by WriteLwPolyline, which accepts it as an
                            // IStrokeStyle.
                            this.WriteLwPolyline(spline, streamContainer);
                        }
                        else if (edges.GetItems()[i] is CadLine line)
                        {
                            this.WriteLine(line, streamContainer);
                        }
                        else if (edges.GetItems()[i] is CadArc arc)
                        {
                            this.WriteArc(arc, streamContainer);
                        }
                        else if (edges.GetItems()[i] is CadEllipse ellipse)
                        {
                            this.WriteEllipse(ellipse, streamContainer);
                        }
                    }
                }
            }

            // 97
            this.AddMandatoryEntityData(streamContainer, 97.ToString(CultureInfo.InvariantCulture), this.FormatValue(path.GetCount()), CadAcadVersion.NONE, 3, 1);

            foreach (string handle in path.GetNames())
            {
                this.AddMandatoryEntityData(streamContainer, 330.ToString(CultureInfo.InvariantCulture), handle, CadAcadVersion.NONE, 3, 1);
            }
        }
    }

    /// <summary>
    /// The method writes the start point under 10/20, the Fill2 point under 11/21, Width2 under 40,
    /// the two angles under 50/51 and the flags under 73.
    /// </summary>
    private void WriteEllipse(CadEllipse ellipse, StreamContainer streamContainer)
    {
        this.AddMandatoryEntityData(streamContainer, 10.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetStart().GetX()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 20.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetStart().GetY()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 11.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetFill2().GetX()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 21.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetFill2().GetY()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 40.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetWidth2()), CadAcadVersion.NONE, 3, 1);
        double startAngle = ellipse.GetStartAngle();
        double endAngle = ellipse.GetEndAngle();
        // The angles are mirrored only when the flags are locked and their GetValue52 is 1.
        // Otherwise the stored angles are written as they are.
        if (ellipse.GetFlags().IsLocked() && ellipse.GetFlags().GetValue52() == 1)
        {
            // Each angle is replaced by 360 minus itself. For example, a start of 30 and an end of
            // 120 become 330 and 240. The start is still written first, so after mirroring it can
            // exceed the end.
            startAngle = 360d - ellipse.GetStartAngle();
            endAngle = 360d - ellipse.GetEndAngle();
        }
        this.AddMandatoryEntityData(streamContainer, 50.ToString(CultureInfo.InvariantCulture), this.FormatValue(startAngle), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 51.ToString(CultureInfo.InvariantCulture), this.FormatValue(endAngle), CadAcadVersion.NONE, 3, 1);
        // The flags object is written under 73 after the angles. The same object decided whether
        // the angles were mirrored.
        this.AddMandatoryEntityData(streamContainer, 73.ToString(CultureInfo.InvariantCulture), this.FormatValue(ellipse.GetFlags()), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// The arc writes its start point under 10/20, its width under 40, its angles under 50/51 and
    /// its visibility under 73. Unlike WriteEllipse, it never mirrors the angles.
    /// </summary>
    private void WriteArc(CadArcEntity arc, StreamContainer streamContainer)
    {
        this.AddMandatoryEntityData(streamContainer, 10.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetStart().GetX()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 20.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetStart().GetY()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 40.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetWidth()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 50.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetStartAngle()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 51.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetEndAngle()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 73.ToString(CultureInfo.InvariantCulture), this.FormatValue(arc.GetVisibility()), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// A line edge is two points: the start under 10/20 and the end under 11/21. Any IGeometryShape
    /// can be written this way.
    /// </summary>
    private void WriteLine(IGeometryShape line, StreamContainer streamContainer)
    {
        this.AddMandatoryEntityData(streamContainer, 10.ToString(CultureInfo.InvariantCulture), this.FormatValue(line.GetStartPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 20.ToString(CultureInfo.InvariantCulture), this.FormatValue(line.GetStartPoint().GetY()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 11.ToString(CultureInfo.InvariantCulture), this.FormatValue(line.GetEndPoint().GetX()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 21.ToString(CultureInfo.InvariantCulture), this.FormatValue(line.GetEndPoint().GetY()), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// The method writes five scalar values under 94, 73, 74, 95 and 96, one code-40 pair per dash
    /// length, and then the dash points. The extent and origin go last through WriteValue.
    /// </summary>
    private void WriteLwPolyline(IStrokeStyle polyline, StreamContainer streamContainer)
    {
        this.AddMandatoryEntityData(streamContainer, 94.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetRepeatCount()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 73.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetEndCap()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 74.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetStartCap()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 95.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetJoinStyle()), CadAcadVersion.NONE, 3, 1);
        this.AddMandatoryEntityData(streamContainer, 96.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetCapStyle()), CadAcadVersion.NONE, 3, 1);

        // All dash lengths are written before any dash point, so the 40 pairs come as one run.
        foreach (double length in polyline.GetDashLengths())
        {
            this.AddMandatoryEntityData(streamContainer, 40.ToString(CultureInfo.InvariantCulture), this.FormatValue(length), CadAcadVersion.NONE, 3, 1);
        }

        // Each dash point writes X under 10 and Y under 20. A weight under 42 follows only while
        // one exists at the same index.
        for (int i = 0; i < polyline.GetDashPoints().Count; i++)
        {
            this.AddMandatoryEntityData(streamContainer, 10.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetDashPoints()[i].GetX()), CadAcadVersion.NONE, 3, 1);
            this.AddMandatoryEntityData(streamContainer, 20.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetDashPoints()[i].GetY()), CadAcadVersion.NONE, 3, 1);
            // The weights list may be shorter than the point list. For example, with three points
            // and one weight, only the first point gets a 42 pair, and the other two have none.
            if (i < polyline.GetWeights().Count)
            {
                this.AddMandatoryEntityData(streamContainer, 42.ToString(CultureInfo.InvariantCulture), this.FormatValue(polyline.GetWeights()[i]), CadAcadVersion.NONE, 3, 1);
            }
        }

        // The extent and origin are written as X then Y, after every dash point.
        this.WriteValue(streamContainer, polyline.GetExtent().GetXValue());
        this.WriteValue(streamContainer, polyline.GetExtent().GetYValue());
        this.WriteValue(streamContainer, polyline.GetOrigin().GetXValue());
        this.WriteValue(streamContainer, polyline.GetOrigin().GetYValue());
    }

    /// <summary>
    /// The method writes an optional leading pair, then the owner handle, direction, scale and
    /// offset, then one code-340 pair per reactor. It ends with the three data-block components,
    /// the linetype and the layer handle.
    /// </summary>
    private void WriteDimensionStyle(CadEntityBase entity, StreamContainer streamContainer)
    {
        // The extra leading pair is added only when the owner handle reports IsLocked. It then
        // comes before the owner handle itself.
        if (entity.GetOwnerHandle().IsLocked())
        {
            this.AddMandatoryEntityData(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522676096), CadAcadVersion.NONE, 3, 1);
        }

        this.WriteValue(streamContainer, entity.GetOwnerHandle());
        this.WriteValue(streamContainer, entity.GetDirection());
        this.WriteValue(streamContainer, entity.GetScale());
        this.WriteValue(streamContainer, entity.GetOffset());

        foreach (CadStringEntry reactor in entity.GetReactorList())
        {
            // Each reactor writes the string from its GetValue52 directly, with no FormatValue
            // step. An empty reactor list writes nothing here.
            this.AddMandatoryEntityData(streamContainer, 340.ToString(), reactor.GetValue52(), CadAcadVersion.NONE, 3, 1);
        }

        // The data block goes out component by component as X, Y, Z, after all reactors and before
        // the linetype and layer handle.
        this.WriteValue(streamContainer, entity.GetDataBlock().GetXValue());
        this.WriteValue(streamContainer, entity.GetDataBlock().GetYValue());
        this.WriteValue(streamContainer, entity.GetDataBlock().GetZValue());
        this.WriteValue(streamContainer, entity.GetLinetype());
        this.WriteValue(streamContainer, entity.GetLayerHandle());
    }

    #endregion
}
