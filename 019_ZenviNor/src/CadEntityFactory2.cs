/*
 * Turns fixed-layout binary records into CAD entities and links them through a shared
 * CadEntityRecord. Each Read method consumes a set sequence of values from a BinaryStreamReader4
 * and either builds one entity or stores a value straight into the record. The Apply methods then
 * take a built entity plus the record. ApplyPolyline opens a child list, ApplyVertex fills it and
 * ApplySeqend closes it, while the partial line and trace readers get their first points from the
 * previous entity stored in the record. A polyline must therefore be applied before its vertices,
 * and ReadBulge and ReadVertexWidths act on the vertex added last.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal sealed class CadEntityFactory2
{
    /// <summary>
    /// Read line
    /// </summary>
    public CadEntityBase ReadLine(BinaryStreamReader4 streamReader)
    {
        // Values are read in stream order as start x, start y, end x, end y; swapping any two
        // reads would misplace coordinates and shift every later field in the stream.
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();

        return new CadLine()
        {
            FirstPoint = { X = x, Y = y },
            SecondPoint = { X = x1, Y = y1 }
        };
    }

    /// <summary>
    /// Reads 3D line.
    /// </summary>
    public CadEntityBase ReadLine3D(
        BinaryStreamReader4 streamReader
    )
    {
        // Same layout as ReadLine with a z after each x and y, so this consumes six values rather
        // than four.
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();
        double z = streamReader.ReadScaledDouble();
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double z1 = streamReader.ReadScaledDouble();
        return new CadLine()
        {
            FirstPoint = { X = x, Y = y, Z = z },
            SecondPoint = { X = x1, Y = y1, Z = z1 }
        };
    }

    /// <summary>
    /// Reads point.
    /// </summary>
    public CadEntityBase ReadPoint(
        BinaryStreamReader4 streamReader
    )
    {
        // Only x and y are read; Z keeps whatever value the new CadPoint starts with.
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();


        return new CadPoint()
        {
            PointLocation = { X = x, Y = y }
        };
    }

    /// <summary>
    /// Reads circle.
    /// </summary>
    public CadEntityBase ReadCircle(
        BinaryStreamReader4 streamReader
    )
    {
        // Center x, center y, then radius, all decoded with the same scaling.
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();
        double radius = streamReader.ReadScaledDouble();
        return new CadCircle()
        {
            CenterPoint = { X = x, Y = y },
            Radius = radius
        };
    }

    /// <summary>
    /// Reads arc.
    /// </summary>
    public CadEntityBase ReadArc(
        BinaryStreamReader4 streamReader
    )
    {
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();
        double radius = streamReader.ReadScaledDouble();
        // Angles come from ReadMicroScaled rather than ReadScaledDouble, so they use a different
        // scaling than the center and radius before them.
        double startAngle = streamReader.ReadMicroScaled();
        double endAngle = streamReader.ReadMicroScaled();

        return new CadArc()
        {
            CenterPoint = { X = x, Y = y },
            Radius = radius,
            StartAngle = startAngle,
            EndAngle = endAngle
        };
    }

    /// <summary>
    /// Reads trace.
    /// </summary>
    public CadEntityBase ReadTrace(
        BinaryStreamReader4 streamReader
    )
    {
        // Four corners are read as x,y pairs in order; the last two become ThirdPoint and
        // FourthPoint, which ApplyTraceFirstPoints later copies into the next trace.
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double x2 = streamReader.ReadScaledDouble();
        double y2 = streamReader.ReadScaledDouble();
        double x3 = streamReader.ReadScaledDouble();
        double y3 = streamReader.ReadScaledDouble();
        double x4 = streamReader.ReadScaledDouble();
        double y4 = streamReader.ReadScaledDouble();

        return new CadTrace()
        {
            FirstPoint = { X = x1, Y = y1 },
            SecondPoint = { X = x2, Y = y2 },
            ThirdPoint = { X = x3, Y = y3 },
            FourthPoint = { X = x4, Y = y4 },
        };
    }

    /// <summary>
    /// Reads solid.
    /// </summary>
    public CadEntityBase ReadSolid(
        BinaryStreamReader4 streamReader
    )
    {
        // Same eight-value layout as ReadTrace, but stored as corners of a CadSolid, which no
        // Apply method here links to its neighbors.
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double x2 = streamReader.ReadScaledDouble();
        double y2 = streamReader.ReadScaledDouble();
        double x3 = streamReader.ReadScaledDouble();
        double y3 = streamReader.ReadScaledDouble();
        double x4 = streamReader.ReadScaledDouble();
        double y4 = streamReader.ReadScaledDouble();
        return new CadSolid()
        {
            FirstCorner = { X = x1, Y = y1 },
            SecondCorner = { X = x2, Y = y2 },
            ThirdCorner = { X = x3, Y = y3 },
            FourthCorner = { X = x4, Y = y4 },
        };
    }

    /// <summary>
    /// Reads seqend.
    /// </summary>
    public CadEntityBase ReadSeqend(
      BinaryStreamReader4 streamReader
  )
    {

        // Nothing is read from the stream; the marker only has an effect once ApplySeqend closes
        // the open polyline list.
        return new CadSeqend();
    }

    /// <summary>
    /// Read polyline.
    /// </summary>
    public CadEntityBase ReadPolyline(
        BinaryStreamReader4 streamReader
    )
    {
        // Any nonzero short marks the polyline closed, so 1 and -1 both give CLOSED_POLY; zero
        // leaves Flag at the CadPolyline default.
        short polylineFlag = streamReader.ReadShort();

        CadPolyline polyline = new CadPolyline();

        if (polylineFlag != 0)
        {
            polyline.Flag = CadPolylineFlag.CLOSED_POLY;
        }


        return polyline;
    }

    /// <summary>
    /// Reads vertex 2D.
    /// </summary>
    public CadEntityBase Read2DVertex(
        BinaryStreamReader4 streamReader
    )
    {
        // No widths are read here; ApplyVertex fills them from the record's offset.
        double m_x = streamReader.ReadScaledDouble();
        double m_y = streamReader.ReadScaledDouble();
        return new Cad2DVertex()
        {
            LocationPoint = { X = m_x, Y = m_y }
        };
    }

    /// <summary>
    /// Reads face.
    /// </summary>
    public CadEntityBase Read3DFace(
        BinaryStreamReader4 streamReader
    )
    {
        // Twelve values are read, x, y and z for each of the four corners in order.
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double z1 = streamReader.ReadScaledDouble();
        double x2 = streamReader.ReadScaledDouble();
        double y2 = streamReader.ReadScaledDouble();
        double z2 = streamReader.ReadScaledDouble();
        double x3 = streamReader.ReadScaledDouble();
        double y3 = streamReader.ReadScaledDouble();
        double z3 = streamReader.ReadScaledDouble();
        double x4 = streamReader.ReadScaledDouble();
        double y4 = streamReader.ReadScaledDouble();
        double z4 = streamReader.ReadScaledDouble();
        return new Cad3DFace()
        {
            FirstCorner = { X = x1, Y = y1, Z = z1 },
            SecondCorner = { X = x2, Y = y2, Z = z2 },
            ThirdCorner = { X = x3, Y = y3, Z = z3 },
            FourthCorner = { X = x4, Y = y4, Z = z4 },
        };
    }

    /// <summary>
    /// Reads only an end point; FirstPoint stays at its default until ApplyLineFirstPoint copies
    /// the previous line's SecondPoint into it.
    /// </summary>
    public CadEntityBase ReadLineSecondPoint(
        BinaryStreamReader4 streamReader
    )
    {
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        return new CadLine()
        {
            SecondPoint = { X = x1, Y = y1 }
        };
    }

    /// <summary>
    /// Reads only the two closing points; FirstPoint and SecondPoint are filled in by
    /// ApplyTraceFirstPoints from the previous trace.
    /// </summary>
    public CadEntityBase ReadTraceEndPoints(
        BinaryStreamReader4 streamReader
    )
    {
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double x2 = streamReader.ReadScaledDouble();
        double y2 = streamReader.ReadScaledDouble();
        return new CadTrace()
        {
            ThirdPoint = { X = x1, Y = y1 },
            FourthPoint = { X = x2, Y = y2 },
        };
    }

    /// <summary>
    /// 3D form of ReadLineSecondPoint; its FirstPoint is filled in by ApplyLineFirstPoint3D from
    /// the record's end line.
    /// </summary>
    public CadEntityBase ReadLineSecondPoint3D(
        BinaryStreamReader4 streamReader
    )
    {
        double x1 = streamReader.ReadScaledDouble();
        double y1 = streamReader.ReadScaledDouble();
        double z1 = streamReader.ReadScaledDouble();
        return new CadLine()
        {
            SecondPoint = { X = x1, Y = y1, Z = z1 }
        };
    }


    /// <summary>
    /// Handles Line Type.
    /// </summary>
    public CadEntityBase ApplyLine(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        // Stores a full line as the start line so later partial lines can chain from its
        // SecondPoint; the result is null when the entity is not a CadLine.
        CadLine _child = entity as CadLine;
        if (_child != null)
        {
            handlerState.SetStartLine(_child);
        }

        return _child;
    }

    /// <summary>
    /// Handles Trace type;
    /// </summary>
    public CadEntityBase ApplyTrace(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        // Stores the trace as the anchor from which ApplyTraceFirstPoints takes the next trace's
        // first two points.
        CadTrace _child = entity as CadTrace;
        if (_child != null)
        {
            handlerState.SetTrace(_child);
        }

        return _child;
    }

    /// <summary>
    /// Handles Sequence end.
    /// </summary>
    public CadEntityBase ApplySeqend(
       CadEntityBase entity,
       CadEntityRecord handlerState)
    {
        // The seqend is appended to the open list and the list is then cleared, so later vertices
        // are not added to the finished polyline; with no open list nothing happens, and the
        // result is always null.
        CadSeqend _child = entity as CadSeqend;
        if (_child != null)
        {
            if (handlerState.GetEntities() != null)
            {
                handlerState.GetEntities().Add(_child);
                handlerState.SetEntities(null);
            }
        }

        return null;
    }

    /// <summary>
    /// Handles polyline.
    /// </summary>
    public CadEntityBase ApplyPolyline(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        // A missing child list is created first so the record never holds null for an open
        // polyline; the record shares the polyline's own list, so vertices added through it land
        // directly in ChildObjects.
        CadPolyline _child = entity as CadPolyline;
        if (_child != null)
        {
            if (_child.ChildObjects == null)
            {
                _child.ChildObjects = new List<CadEntityBase>();
            }
            handlerState.SetEntities(_child.ChildObjects);

        }

        return _child;
    }

    /// <summary>
    /// Handles vertex2D.
    /// </summary>
    public CadEntityBase ApplyVertex(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        // A vertex is kept only while a polyline list is open and is otherwise dropped; the result
        // is always null, unlike the line and trace handlers.
        Cad2DVertex vertex2D = entity as Cad2DVertex;
        if (vertex2D != null)
        {
            if (handlerState.GetEntities() != null)
            {
                // Both widths start at the last offset stored by ReadVertexWidths; a later
                // ReadVertexWidths call can overwrite them on this vertex.
                vertex2D.StartingWidth = handlerState.GetOffset();
                vertex2D.EndingWidth = handlerState.GetOffset();
                handlerState.GetEntities().Add(vertex2D);
            }

        }

        return null;
    }

    /// <summary>
    /// Handles line subtype.
    /// </summary>
    public CadEntityBase ApplyLineStart(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        // Stores the line as the record's end line, the anchor that ApplyLineFirstPoint3D chains
        // from; this is kept separately from the start line used by the 2D chain.
        CadLine _child = entity as CadLine;
        if (_child != null)
        {
            handlerState.SetEndLine(_child);
        }

        return _child;
    }

    /// <summary>
    /// Handles vertex.
    /// </summary>
    public CadEntityBase ApplyLineFirstPoint(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        CadLine _child = entity as CadLine;
        if (_child != null)
        {
            // Without a stored start line, the line keeps its default first point and does not
            // become the anchor. Example: with a previous SecondPoint of (5,7) and this line read
            // as ending at (9,2), it becomes (5,7)-(9,2) and is the new anchor.
            if (handlerState.GetStartLine() != null)
            {
                _child.FirstPoint.X = handlerState.GetStartLine().SecondPoint.X;
                _child.FirstPoint.Y = handlerState.GetStartLine().SecondPoint.Y;
                handlerState.SetStartLine(_child);
            }
        }

        return _child;
    }

    /// <summary>
    /// Handles Trace as Vertex
    /// </summary>
    public CadEntityBase ApplyTraceFirstPoints(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        CadTrace trace = entity as CadTrace;
        if (trace != null)
        {
            // The new trace starts where the previous one ended, taking its first and second
            // points from the previous third and fourth, so consecutive traces share an edge; only
            // X and Y are copied.
            if (handlerState.GetTrace() != null)
            {
                trace.FirstPoint.X = handlerState.GetTrace().ThirdPoint.X;
                trace.FirstPoint.Y = handlerState.GetTrace().ThirdPoint.Y;
                trace.SecondPoint.X = handlerState.GetTrace().FourthPoint.X;
                trace.SecondPoint.Y = handlerState.GetTrace().FourthPoint.Y;
                handlerState.SetTrace(trace);
            }
        }

        return trace;
    }

    /// <summary>
    /// Handles vertex 3D
    /// </summary>
    public CadEntityBase ApplyLineFirstPoint3D(
        CadEntityBase entity,
        CadEntityRecord handlerState)
    {
        CadLine _child = entity as CadLine;
        if (_child != null)
        {

            // Same chaining as ApplyLineFirstPoint, but taken from the end line and including Z.
            if (handlerState.GetEndLine() != null)
            {
                _child.FirstPoint.X = handlerState.GetEndLine().SecondPoint.X;
                _child.FirstPoint.Y = handlerState.GetEndLine().SecondPoint.Y;
                _child.FirstPoint.Z = handlerState.GetEndLine().SecondPoint.Z;
                handlerState.SetEndLine(_child);

            }
        }

        return _child;
    }

    /// <summary>
    /// Reads the scale.
    /// </summary>
    public void ReadLayer(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // Reads a plain double, not a scaled one, and stores it as the record's scale.
        handlerState.SetScale(streamReader.ReadDouble());
    }

    /// <summary>
    /// Reads the name.
    /// </summary>
    public void ReadThickness(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // Reads a null-terminated string and stores it as the record's name.
        handlerState.SetName(streamReader.ReadNullTerminatedString());
    }

    /// <summary>
    /// Reads the point.
    /// </summary>
    public void ReadVertexPosition(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        double x = streamReader.ReadScaledDouble();
        double y = streamReader.ReadScaledDouble();
        // Each call replaces the record's point with a fresh Cad2DPoint, so earlier point objects
        // are left unchanged.
        handlerState.SetPoint(new Cad2DPoint());
        handlerState.GetPoint().X = x;
        handlerState.GetPoint().Y = y;
    }

    /// <summary>
    /// Handles bulge.
    /// </summary>
    public void ReadBulge(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // The fixed-point value is always read so the stream stays aligned; it is discarded when
        // no list is open, the list is empty or its last entry is not a Cad2DVertex.
        double m_bulge = streamReader.ReadFixedPoint();
        if (handlerState.GetEntities() != null)
        {
            if (handlerState.GetEntities().Count > 0)
            {
                Cad2DVertex child =
                    handlerState.GetEntities()[handlerState.GetEntities().Count - 1] as Cad2DVertex;
                if (child != null)
                {
                    child.Bugle = m_bulge;
                }
            }
        }
    }

    /// <summary>
    /// Handles lower and under width
    /// </summary>
    public void ReadVertexWidths(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // Both widths are read before any checks to keep the stream aligned; only the last entry,
        // if it is a Cad2DVertex, receives them.
        double lowerWidth = streamReader.ReadScaledDouble();
        double underWidth = streamReader.ReadScaledDouble();
        if (handlerState.GetEntities() != null)
        {
            if (handlerState.GetEntities().Count > 0)
            {
                Cad2DVertex child =
                    handlerState.GetEntities()[handlerState.GetEntities().Count - 1] as Cad2DVertex;
                if (child != null)
                {
                    child.StartingWidth = lowerWidth;
                    child.EndingWidth = underWidth;
                }
            }
        }
        // The ending width is stored as the offset even when there is no vertex to update, so
        // vertices applied later start with it on both sides. Example: widths 0.5 and 2 set the
        // last vertex to 0.5/2, and the next ApplyVertex gives 2/2.
        handlerState.SetOffset(underWidth);
    }

    /// <summary>
    /// Handles the flag.
    /// </summary>
    public void ReadClosedFlag(
         BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // Any nonzero short enables and zero disables; either way exactly one short is consumed.
        if (streamReader.ReadShort() != 0)
        {
            handlerState.SetEnabled(true);
            return;
        }

        handlerState.SetEnabled(false);
    }

    /// <summary>
    /// Handles type count.
    /// </summary>
    public void ReadIndex(
        BinaryStreamReader4 streamReader,
        CadEntityRecord handlerState)
    {
        // The short is stored unchanged as the depth limit, including negative values.
        handlerState.SetDepthLimit(streamReader.ReadShort());
    }

}
