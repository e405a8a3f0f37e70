/*
 * Fills CAD entity objects from a stream of group code/value pairs, one pair per call. Each Visit
 * overload reads the current pair in EntityCodeValue and stores its value in the matching property
 * of the entity passed in. Some overloads read more pairs through OwnerLink.ReadNext(). Polylines
 * and inserts gather their vertex or attribute children and a closing sequence end, multiline text
 * collects a run of group 3 text, and several surfaces read proprietary or binary data. When a
 * method has read past its own pairs, it leaves the pair it stopped on in pendingCodeValue. Child
 * entities are read by new CadEntityReader instances that share OwnerLink, through AcceptBinary or
 * Accept depending on isBinaryReader.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// Handles one polyline pair. Group 30 sets the elevation and a set of other codes set header
    /// fields. A group 66 pair switches into reading the child vertices and the sequence end from
    /// the same stream. Codes not listed are ignored.
    /// </summary>
    public override void Visit(CadPolylineBase polyline)
    {
        CadEntityTypeName vertexTypeName = CadEntityTypeName.VERTEX;
        // Cleared first so that a look-ahead left by an earlier call is not kept. Only the group
        // 66 path sets it again, after the sequence end has been read.
        pendingCodeValue = null;
        CadEntityAttribute code = (CadEntityAttribute)EntityCodeValue.Code;
        if (code != CadEntityAttribute.Cad030)
        {
            switch (code)
            {
                case CadEntityAttribute.Cad039:
                    polyline.Thickness = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad040:
                    polyline.StartWidth = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad041:
                    polyline.EndWidth = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad066:
                {
                    polyline.VerticesFollowFlag = EntityCodeValue.GetShortValue();
                    // The loop stops on an empty value; a group 66 whose value is not 1 returns at
                    // once, since then no vertices and no sequence end follow. It never stops on
                    // the vertex type name.
                    while (EntityCodeValue.Value != "")
                    {
                        // The code is captured before any ReadNext. After a 66 pair has been
                        // consumed, the 62 test below still sees 66 and is skipped for that pass.
                        // Only a 62 pair found at the top of the loop sets the colour.
                        CadEntityAttribute currentCode = (CadEntityAttribute)EntityCodeValue.Code;
                        if (currentCode == CadEntityAttribute.Cad066)
                        {
                            // Only a value of 1 means that vertices follow; any other value ends
                            // the read at once.
                            if (EntityCodeValue.GetShortValue() != 1)
                            {
                                return;
                            }
                            // Consumes the 66 pair so that the name test below looks at the pair
                            // after it.
                            EntityCodeValue = OwnerLink.ReadNext();
                        }
                        if (currentCode == CadEntityAttribute.Cad062)
                        {
                            polyline.ColorId = EntityCodeValue.GetShortValue();
                            EntityCodeValue = OwnerLink.ReadNext();
                        }
                        string value = EntityCodeValue.Value;
                        // A pair whose value is the VERTEX type name starts a child vertex. The
                        // vertex reader consumes the vertex's own pairs and hands back the pair it
                        // stopped on.
                        if (value == vertexTypeName.ToString())
                        {
                            CadEntityReader vertexReader = new CadEntityReader(OwnerLink, string.Empty, CadEntityAttribute.Cad000);
                            // Binary input is read into a Cad3DVertex, and text input into a plain
                            // CadVertexBase.
                            CadVertexBase cadVertexBase = ((!isBinaryReader) ? new CadVertexBase() : new Cad3DVertex());
                            if (isBinaryReader)
                            {
                                cadVertexBase.AcceptBinary(vertexReader);
                            }
                            else
                            {
                                cadVertexBase.Accept(vertexReader);
                            }
                            // The pair that ended the vertex read is looked up by its string value
                            // in the object registry. If an entity comes back, it receives the
                            // vertex's data through CopyFrom. It then reads on with a reader named
                            // after that value and takes the vertex's place as the child.
                            EntityCodeValue = vertexReader.GetCodeValue();
                            CadEntityBase cadEntityBase = CadObjectRegistry.CreateEntity(EntityCodeValue.GetStringValue());
                            if (cadEntityBase != null)
                            {
                                cadEntityBase.CopyFrom(cadVertexBase);
                                vertexReader = new CadEntityReader(OwnerLink, EntityCodeValue.GetStringValue(), CadEntityAttribute.Cad000);
                                cadEntityBase.Accept(vertexReader);
                                EntityCodeValue = vertexReader.GetCodeValue();
                            }
                            else
                            {
                                cadEntityBase = cadVertexBase;
                            }
                            // Children keep stream order, so the vertices come first and the
                            // sequence end is appended last.
                            polyline.ChildObjects.Add(cadEntityBase);
                        }
                        else if (EntityCodeValue.Attribute >= CadEntityAttribute.Cad1000 && EntityCodeValue.Attribute <= CadEntityAttribute.Cad1071)
                        {
                            // Extended data codes 1000 to 1071 go to the polyline's xdata
                            // container. It returns the next unread pair, so no ReadNext follows
                            // here.
                            EntityCodeValue = polyline.XdataContainer.Read(OwnerLink, EntityCodeValue);
                        }
                        else
                        {
                            // Any other pair is applied to the polyline through this same method,
                            // and then the next pair is read. The nested call clears
                            // pendingCodeValue. A nested 66 pair would start a loop of its own.
                            Visit(polyline);
                            EntityCodeValue = OwnerLink.ReadNext();
                        }
                    }
                    // A sequence end entity is read after the loop and added as the last child.
                    CadEntityReader seqendReader = new CadEntityReader(OwnerLink, string.Empty, CadEntityAttribute.Cad000);
                    // The sequence end uses a fresh reader on the shared link. Binary or text
                    // reading matches the vertices.
                    CadSeqend cadSeqend = new CadSeqend();
                    if (isBinaryReader)
                    {
                        cadSeqend.AcceptBinary(seqendReader);
                    }
                    else
                    {
                        cadSeqend.Accept(seqendReader);
                    }
                    EntityCodeValue = seqendReader.GetCodeValue();
                    polyline.ChildObjects.Add(cadSeqend);
                    // The pair after the sequence end has already been read and is handed on as
                    // the look-ahead.
                    pendingCodeValue = EntityCodeValue;
                    break;
                }
                // Groups 67 to 69 are consumed with no effect.
                case CadEntityAttribute.Cad067:
                case CadEntityAttribute.Cad068:
                case CadEntityAttribute.Cad069:
                    break;
                case CadEntityAttribute.Cad070:
                    // The raw short is cast straight to the flag enum, so unknown bits are kept as
                    // they are.
                    polyline.Flag = (CadPolylineFlag)EntityCodeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad071:
                    polyline.MeshMVertexCount = EntityCodeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad072:
                    polyline.MeshNVertexCount = EntityCodeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad073:
                    polyline.SurfaceMDensity = EntityCodeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad074:
                    polyline.SurfaceNDensity = EntityCodeValue.GetShortValue();
                    break;
                case CadEntityAttribute.Cad075:
                    polyline.SurfaceType = EntityCodeValue.GetShortValue();
                    break;
            }
        }
        else
        {
            polyline.Elevation = EntityCodeValue.GetDoubleValue();
        }
    }

    /// <summary>
    /// Handles one insert pair. Name, insertion point, scale, rotation, array layout and extrusion
    /// are set from their codes. A group 66 pair reads the ATTRIB children and, in most cases, a
    /// sequence end. Any other code returns at once.
    /// </summary>
    public override void Visit(CadInsertObject insert)
    {
        CadEntityTypeName attribTypeName = CadEntityTypeName.ATTRIB;
        // Cleared on entry. It is set again only after a sequence end has been read.
        pendingCodeValue = null;
        switch ((CadEntityAttribute)EntityCodeValue.Code)
        {
            case CadEntityAttribute.Cad002:
                insert.Name = EntityCodeValue.Value;
                break;
            case CadEntityAttribute.Cad010:
                insert.InsertionPoint.X = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad020:
                insert.InsertionPoint.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad030:
                insert.InsertionPoint.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad041:
                insert.ScaleX = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad042:
                insert.ScaleY = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad043:
                insert.ScaleZ = EntityCodeValue.GetDoubleValue();
                break;
            // Unlisted codes leave the insert unchanged and pendingCodeValue stays null.
            default:
                return;
            case CadEntityAttribute.Cad050:
                insert.RotationAngle = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad044:
                insert.ColumnSpacing = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad045:
                insert.RowSpacing = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad070:
                insert.ColumnCount = EntityCodeValue.GetShortValue();
                break;
            case CadEntityAttribute.Cad071:
                insert.RowCount = EntityCodeValue.GetShortValue();
                break;
            case CadEntityAttribute.Cad210:
                insert.ExtrusionDirection.X = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad220:
                insert.ExtrusionDirection.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad230:
                insert.ExtrusionDirection.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad066:
            {
                // Holds the last group 66 value seen in this loop. It decides below whether a
                // sequence end is read. The first pass always sets it, because this case is
                // entered on a 66 pair.
                short shortValue = 0;
                while (EntityCodeValue.Value != "")
                {
                    if (EntityCodeValue.Code == 66)
                    {
                        shortValue = EntityCodeValue.GetShortValue();
                        // This break leaves the while loop, not the switch. Control then goes to
                        // the shortValue test.
                        if (shortValue != 1)
                        {
                            break;
                        }
                        EntityCodeValue = OwnerLink.ReadNext();
                    }
                    string value = EntityCodeValue.Value;
                    // A pair whose value is the ATTRIB type name starts a child attribute. Its
                    // reader consumes the attribute's pairs and returns the pair it stopped on.
                    if (value == attribTypeName.ToString())
                    {
                        CadEntityReader attribReader = new CadEntityReader(OwnerLink, string.Empty, CadEntityAttribute.Cad000);
                        CadAttrib cadAttrib = new CadAttrib();
                        if (isBinaryReader)
                        {
                            cadAttrib.AcceptBinary(attribReader);
                        }
                        else
                        {
                            cadAttrib.Accept(attribReader);
                        }
                        EntityCodeValue = attribReader.GetCodeValue();
                        insert.ChildObjects.Add(cadAttrib);
                    }
                    else if (EntityCodeValue.Attribute >= CadEntityAttribute.Cad1000 && EntityCodeValue.Attribute <= CadEntityAttribute.Cad1071)
                    {
                        // Codes 1000 to 1071 are handed to the xdata container, which returns the
                        // next unread pair.
                        EntityCodeValue = insert.XdataContainer.Read(OwnerLink, EntityCodeValue);
                    }
                    else
                    {
                        // Other pairs go back through this method. A group 62 pair, for example,
                        // hits the default case, changes nothing, and is then skipped by ReadNext.
                        Visit(insert);
                        EntityCodeValue = OwnerLink.ReadNext();
                    }
                }
                // A 66 value of 0 ends without a sequence end. Any other value, for example 2,
                // leaves the loop with shortValue nonzero, so a sequence end is still read. So
                // does a loop that ends on an empty value after a 66 value of 1.
                if (shortValue == 0)
                {
                    break;
                }
                CadEntityReader seqendReader = new CadEntityReader(OwnerLink, string.Empty, CadEntityAttribute.Cad000);
                CadSeqend cadSeqend = new CadSeqend();
                if (isBinaryReader)
                {
                    cadSeqend.AcceptBinary(seqendReader);
                }
                else
                {
                    cadSeqend.Accept(seqendReader);
                }
                EntityCodeValue = seqendReader.GetCodeValue();
                insert.ChildObjects.Add(cadSeqend);
                // The pair read after the sequence end becomes the look-ahead.
                pendingCodeValue = EntityCodeValue;
                break;
            }
        }
    }

    /// <summary>
    /// Multiline text pairs are used here only inside a block named ACAD_FIELD. Group 50 adds a
    /// field value and a run of group 3 pairs is gathered as extra text.
    /// </summary>
    public override void Visit(CadMText mtext)
    {
        if (GetCurrentBlockName() != "ACAD_FIELD")
        {
            return;
        }
        // A 50 pair is stored as a field value and then fails the group 3 test below, so the
        // method returns.
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad050)
        {
            mtext.GetFieldValues().Add(EntityCodeValue.GetDoubleValue());
        }
        if (EntityCodeValue.Attribute != CadEntityAttribute.Cad003)
        {
            return;
        }
        // Consumes consecutive group 3 pairs. Each one is appended to AdditionalText through
        // GetStringValue, and its raw Value is added to AdditionalTextList. For pairs 3, 3 and
        // then 1, two entries are added and the loop stops on the 1 pair.
        while (EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
        {
            mtext.AdditionalText += EntityCodeValue.GetStringValue();
            mtext.AdditionalTextList.Add(EntityCodeValue.Value);
            EntityCodeValue = OwnerLink.ReadNext();
        }
        // The first pair that is not group 3 has been read already and is handed on. The return
        // paths above leave pendingCodeValue unchanged.
        pendingCodeValue = EntityCodeValue;
    }

    /// <summary>
    /// Handles one multiline pair. Header codes set style, start point, scale, justification,
    /// flags, vertex count and style handle. Codes 11 to 42 build the per-vertex blocks in stream
    /// order.
    /// </summary>
    public override void Visit(CadMultiLine multiLine)
    {
        switch (EntityCodeValue.Attribute)
        {
            case CadEntityAttribute.Cad002:
                multiLine.StyleName = EntityCodeValue.GetStringValue();
                break;
            case CadEntityAttribute.Cad010:
                multiLine.StartPoint.X = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad020:
                multiLine.StartPoint.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad030:
                multiLine.StartPoint.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad040:
                multiLine.Scale = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad070:
                multiLine.Justification = EntityCodeValue.GetShortValue();
                break;
            case CadEntityAttribute.Cad011:
                // Group 11 opens a new vector block and sets its vertex X. Every later block code
                // writes to the last block in the list.
                multiLine.VectorBlocks.Add(new CadMultiLineVectorBlock());
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].Vertex = new Cad3DPoint(EntityCodeValue.GetDoubleValue(), 0.0, 0.0);
                break;
            case CadEntityAttribute.Cad021:
                // Codes 21 to 42 need a block already opened by group 11. With an empty list the
                // index Count - 1 is -1.
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].Vertex.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad031:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].Vertex.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad012:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].SegmentDirection = new Cad3DPoint(EntityCodeValue.GetDoubleValue(), 0.0, 0.0);
                break;
            case CadEntityAttribute.Cad022:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].SegmentDirection.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad032:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].SegmentDirection.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad013:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].MilterVector = new Cad3DPoint(EntityCodeValue.GetDoubleValue(), 0.0, 0.0);
                break;
            case CadEntityAttribute.Cad023:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].MilterVector.Y = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad033:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].MilterVector.Z = EntityCodeValue.GetDoubleValue();
                break;
            case CadEntityAttribute.Cad074:
                // Counts (74, 75) and their values (41, 42) are appended as they arrive, so each
                // count's values follow it in order.
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].ElementParametersCount.Add(EntityCodeValue.GetShortValue());
                break;
            case CadEntityAttribute.Cad041:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].ElementParameters.Add(EntityCodeValue.GetDoubleValue());
                break;
            case CadEntityAttribute.Cad075:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].AreaParametersCount.Add(EntityCodeValue.GetShortValue());
                break;
            case CadEntityAttribute.Cad042:
                multiLine.VectorBlocks[multiLine.VectorBlocks.Count - 1].AreaParameters.Add(EntityCodeValue.GetDoubleValue());
                break;
            case CadEntityAttribute.Cad034:
            case CadEntityAttribute.Cad035:
            case CadEntityAttribute.Cad036:
            case CadEntityAttribute.Cad037:
            case CadEntityAttribute.Cad038:
            case CadEntityAttribute.Cad039:
            case CadEntityAttribute.Cad073:
            default:
                // Groups 34 to 39, 73 and all unlisted codes are ignored.
                pendingCodeValue = null;
                break;
            case CadEntityAttribute.Cad071:
                multiLine.Flags = EntityCodeValue.GetShortValue();
                break;
            case CadEntityAttribute.Cad072:
                multiLine.NumberOfVertices = EntityCodeValue.GetShortValue();
                break;
            case CadEntityAttribute.Cad340:
                multiLine.StyleHandle = EntityCodeValue.GetStringValue();
                break;
        }
        // No look-ahead is ever left, because every multiline branch uses only the current pair.
        pendingCodeValue = null;
    }

    /// <summary>
    /// Only group 1 is read. ReadProprietaryData consumes the proprietary data and returns a pair,
    /// which is stored as the look-ahead. The same holds for regions and bodies below.
    /// </summary>
    public override void Visit(CadPlaneSurface planeSurface)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            pendingCodeValue = ReadProprietaryData(planeSurface, EntityCodeValue);
        }
    }

    public override void Visit(CadRegion region)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            pendingCodeValue = ReadProprietaryData(region, EntityCodeValue);
        }
    }

    public override void VisitBody(CadBody body)
    {
        if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            pendingCodeValue = ReadProprietaryData(body, EntityCodeValue);
        }
    }

    /// <summary>
    /// Group 310 chunks are taken only inside an OLE2FRAME record and only when the value is not
    /// null.
    /// </summary>
    public override void Visit(CadOle2Frame ole2Frame)
    {
        if (EntityCodeValue.Code == 310 && CurrentEntityName == "OLE2FRAME" && EntityCodeValue.Value != null)
        {
            // The current BinaryData is passed in with the pair and replaced by the result, so
            // each 310 pair builds on the data from the previous one.
            ole2Frame.BinaryData = CadEntityVisitor2.ExtractBinaryData(ole2Frame.BinaryData, EntityCodeValue);
        }
    }

    public override void Visit(CadOleFrame oleFrame)
    {
        if (EntityCodeValue.Code == 310 && CurrentEntityName == "OLEFRAME" && EntityCodeValue.Value != null)
        {
            oleFrame.BinaryData = CadEntityVisitor2.ExtractBinaryData(oleFrame.BinaryData, EntityCodeValue);
        }
    }

    /// <summary>
    /// Inside a REVOLVEDSURFACE record, group 42 values are appended to the transform matrix in
    /// order and group 90 is split by position. Group 310 and unlisted codes are ignored.
    /// </summary>
    public override void Visit(CadRevolvedSurface revolvedSurface)
    {
        if (CurrentEntityName == "REVOLVEDSURFACE")
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad042:
                    revolvedSurface.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad090:
                    // The first group 90 pair is taken as the revolve entity id while
                    // IsRevolveEntityIdSet reports false. Later ones set BinaryDataSize.
                    if (!revolvedSurface.IsRevolveEntityIdSet())
                    {
                        revolvedSurface.IdOfRevolveEntity = EntityCodeValue.GetIntValue();
                    }
                    else
                    {
                        revolvedSurface.BinaryDataSize = EntityCodeValue.GetIntValue();
                    }
                    break;
                default:
                    break;
                case CadEntityAttribute.Cad310:
                    break;
            }
        }
        // Group 1 is read here only while the current record name is REVOLVEDSURFACE.
        if (CurrentEntityName == "REVOLVEDSURFACE" && EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            pendingCodeValue = ReadProprietaryData(revolvedSurface, EntityCodeValue);
        }
    }

    /// <summary>
    /// Group 1 reads proprietary data and leaves its returned pair as the look-ahead. Group 40
    /// values are appended to the transform matrix in stream order.
    /// </summary>
    public override void Visit(CadLoftedSurface loftedSurface)
    {
        switch (EntityCodeValue.Attribute)
        {
            case CadEntityAttribute.Cad001:
                pendingCodeValue = ReadProprietaryData(loftedSurface, EntityCodeValue);
                break;
            case CadEntityAttribute.Cad040:
                loftedSurface.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                break;
        }
    }

    /// <summary>
    /// Inside an EXTRUDEDSURFACE record, groups 40, 46 and 47 fill three separate matrices in
    /// stream order. Group 90 is split by whether ClassId is already set.
    /// </summary>
    public override void Visit(CadExtrudedSurface extrudedSurface)
    {
        if (CurrentEntityName == "EXTRUDEDSURFACE")
        {
            switch (EntityCodeValue.Attribute)
            {
                case CadEntityAttribute.Cad040:
                    extrudedSurface.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad046:
                    extrudedSurface.TransformMatrixSweep.Add(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad047:
                    extrudedSurface.TransformMatrixPath.Add(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad090:
                    // The first group 90 pair becomes ClassId while IsClassIdSet reports false.
                    // Later ones become BinaryDataSize.
                    if (!extrudedSurface.IsClassIdSet())
                    {
                        extrudedSurface.ClassId = EntityCodeValue.GetIntValue();
                    }
                    else
                    {
                        extrudedSurface.BinaryDataSize = EntityCodeValue.GetIntValue();
                    }
                    break;
                default:
                    break;
                case CadEntityAttribute.Cad310:
                    break;
            }
        }
        // Group 1 is read here only while the current record name is SWEPTSURFACE.
        if (CurrentEntityName == "SWEPTSURFACE" && EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            pendingCodeValue = ReadProprietaryData(extrudedSurface, EntityCodeValue);
        }
    }

    /// <summary>
    /// Handles one swept surface pair. Groups 90 and 91 each read a fixed chain of three pairs (id,
    /// size, data) plus one look-ahead. The matrix codes append values in stream order.
    /// </summary>
    public override void Visit(CadSweptSurface sweptSurface)
    {
        pendingCodeValue = null;
        CadEntityAttribute code = (CadEntityAttribute)EntityCodeValue.Code;
        // Codes at or below Cad041 are handled in the first switch. The rest of that range returns
        // with no change.
        if (code <= CadEntityAttribute.Cad041)
        {
            switch (code)
            {
                case CadEntityAttribute.Cad001:
                    pendingCodeValue = ReadProprietaryData(sweptSurface, EntityCodeValue);
                    return;
                case CadEntityAttribute.Cad040:
                    sweptSurface.SweepTransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                    return;
                case CadEntityAttribute.Cad041:
                    sweptSurface.PathTransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                    return;
            }
            return;
        }
        switch (code)
        {
            // Reads group 90's value, then takes the next two pairs as size and data without
            // checking their codes. It then reads a fourth pair as the look-ahead. Group 91
            // follows the same order for the path and proprietary data.
            case CadEntityAttribute.Cad090:
                sweptSurface.SweptEntityId = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadNext();
                sweptSurface.SweepBinaryDataSize = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadNext();
                sweptSurface.SweepBinaryData = CadEntityVisitor2.ExtractBinaryData(sweptSurface.SweepBinaryData, EntityCodeValue);
                pendingCodeValue = OwnerLink.ReadNext();
                break;
            case CadEntityAttribute.Cad091:
                sweptSurface.PathEntityID = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadNext();
                sweptSurface.ProprietaryBinaryDataSize = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadNext();
                sweptSurface.ProprietaryBinaryData = CadEntityVisitor2.ExtractBinaryData(sweptSurface.ProprietaryBinaryData, EntityCodeValue);
                pendingCodeValue = OwnerLink.ReadNext();
                break;
            case CadEntityAttribute.Cad046:
                // Groups 46 and 47 fill the second pair of matrices. Groups 40 and 41 above fill
                // the first pair.
                sweptSurface.SweepTransformMatrix2.Add(EntityCodeValue.GetDoubleValue());
                break;
            case CadEntityAttribute.Cad047:
                sweptSurface.PathTransformMatrix2.Add(EntityCodeValue.GetDoubleValue());
                break;
        }
    }

    /// <summary>
    /// Inside a GROUP record, each group 340 value is appended as a raw handle string in stream
    /// order. Duplicate handles are kept.
    /// </summary>
    public override void Visit(CadGroup group)
    {
        if (CurrentEntityName == "GROUP" && EntityCodeValue.Attribute == CadEntityAttribute.Cad340)
        {
            group.HardPointerHandles.Add(EntityCodeValue.Value);
        }
    }
}
