/*
 * Writes a hatch entity as DXF-style group codes, after the base entity fields and an AcDbHatch
 * subclass marker. WriteCommonFields emits the fields in a fixed sequence and calls helpers for
 * boundary paths, pattern lines and reserved gradient values. Each helper writes straight to the
 * shared CadFileWriter, so the order of calls is the order in the output. NaN, -32768 and
 * int.MinValue act as markers for values that are skipped. Each boundary path is written either as
 * a polyline or as an edge list, depending on a bit in its path type.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;

internal sealed class HatchWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase obj, CadFileWriter writer)
    {
        CadHatch cadHatch = (CadHatch)obj;
        // The base fields go first and the subclass marker and hatch data follow them, so this
        // call must stay before the writes below.
        base.WriteCommonFields(obj, writer);
        writer.WriteAttribute(100, "AcDbHatch");
        // Only the elevation is stored on the hatch, so the elevation point is written as (0, 0,
        // Elevation).
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, new Cad3DPoint(0.0, 0.0, cadHatch.Elevation));
        writer.WriteAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadHatch.ExtrusionDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad002, cadHatch.PatternName);
        writer.WriteAttribute(CadEntityAttribute.Cad070, cadHatch.SolidFillFlag);
        writer.WriteAttribute(CadEntityAttribute.Cad071, cadHatch.AssociativeFlag);
        // The boundary count is written from NumberOfBoundaries, independently of how many
        // containers WriteBoundaryPaths then emits.
        writer.WriteAttribute(CadEntityAttribute.Cad091, cadHatch.NumberOfBoundaries);
        this.WriteBoundaryPaths(cadHatch.BoundaryPaths, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad075, cadHatch.HatchStyle);
        writer.WriteAttribute(CadEntityAttribute.Cad076, cadHatch.HatchPatternType);
        // The angle, scale and double flag are written only when fqut or fquv is a number, or when
        // fquu differs from -32768. When all three hold those markers, the whole group is left
        // out.
        if (!double.IsNaN(cadHatch.fqut) || !double.IsNaN(cadHatch.fquv) || cadHatch.fquu != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad052, cadHatch.HatchAngle, false);
            writer.WriteAttribute(CadEntityAttribute.Cad041, cadHatch.HatchScaleOrSpacing, false);
            writer.WriteAttribute(CadEntityAttribute.Cad077, cadHatch.HatchPatternDoubleFlag);
        }
        // A zero or negative definition count omits both the 078 count and the pattern lines.
        if (cadHatch.NumberOfPatternDefinitions > 0)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad078, cadHatch.NumberOfPatternDefinitions);
            this.WritePatternData(cadHatch.PatternDefinitions, writer);
        }
        if (!double.IsNaN(cadHatch.fquw))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad047, cadHatch.PixelSize, false);
        }
        // The loop reads SeedPoints by index up to NumberOfSeedPoints, so the list must hold at
        // least that many points.
        writer.WriteAttribute(CadEntityAttribute.Cad098, cadHatch.NumberOfSeedPoints);
        for (int i = 0; i < cadHatch.NumberOfSeedPoints; i++)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, cadHatch.SeedPoints[i]);
        }
        // Gradient data and the 470 string are written only for a pattern named SOLID, compared
        // without regard to case. For any other pattern, writing ends here.
        if (!cadHatch.PatternName.Equals("SOLID", StringComparison.OrdinalIgnoreCase))
        {
            return;
        }
        // flag records whether the gradient branch has already written the 470 string, so that it
        // is not written a second time below.
        bool flag = false;
        // An fqus of int.MinValue means there is no gradient data. In that case the 450 to 453
        // group is skipped and only the optional 470 is written below.
        if (cadHatch.fqus != -2147483648)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad450, cadHatch.fqus);
            writer.WriteAttribute(CadEntityAttribute.Cad451, (long)cadHatch.fqun);
            if (!double.IsNaN(cadHatch.fquq))
            {
                writer.WriteAttribute(CadEntityAttribute.Cad460, cadHatch.fquq, false);
            }
            if (!double.IsNaN(cadHatch.fqup))
            {
                writer.WriteAttribute(CadEntityAttribute.Cad461, cadHatch.fqup, false);
            }
            writer.WriteAttribute(CadEntityAttribute.Cad452, cadHatch.fqur);
            if (!double.IsNaN(cadHatch.fquo))
            {
                writer.WriteAttribute(CadEntityAttribute.Cad462, cadHatch.fquo, false);
            }
            writer.WriteAttribute(CadEntityAttribute.Cad453, cadHatch.fqum);
            // flag2 is true only when at least one reserved triple was written.
            bool flag2 = WriteReservedValues(cadHatch.ReservedForFutureValues, writer);
            flag = true;
            // A nonzero SolidOrGradient with an empty HatchString falls back to NONAME. For
            // example, SolidOrGradient 1 with a null HatchString gives NONAME, while
            // SolidOrGradient 0 keeps the null.
            string value = (cadHatch.SolidOrGradient == 0 || !string.IsNullOrEmpty(cadHatch.HatchString) ? cadHatch.HatchString : "NONAME");
            // When no reserved values were written, default 463 values 0.0 and 1.0 are written. A
            // second pair follows when SolidOrGradient is nonzero, giving four values in all.
            if (!flag2 && !string.IsNullOrEmpty(value))
            {
                writer.WriteAttribute(CadEntityAttribute.Cad463, 0.0, false);
                writer.WriteAttribute(CadEntityAttribute.Cad463, 1.0, false);
                if (cadHatch.SolidOrGradient != 0)
                {
                    writer.WriteAttribute(CadEntityAttribute.Cad463, 0.0, false);
                    writer.WriteAttribute(CadEntityAttribute.Cad463, 1.0, false);
                }
            }
            // This plain write happens even when value is null or empty.
            writer.WriteAttribute(CadEntityAttribute.Cad470, value);
        }
        if (!flag)
        {
            // Without gradient data, the 470 string goes through WriteOptionalAttribute rather
            // than the plain write used in the gradient branch.
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad470, cadHatch.HatchString);
        }
    }

    /// <summary>
    /// Writes one 463, 063, 421 triple per entry and reports whether any triple was written. A null
    /// or empty list writes nothing and returns false.
    /// </summary>
    private static bool WriteReservedValues(List<CadReservedForFutureValues> values, CadFileWriter writer)
    {
        if (values == null || values.Count == 0)
        {
            return false;
        }
        foreach (CadReservedForFutureValues cadReservedForFutureValues in values)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad463, cadReservedForFutureValues.Attribute463.Value, false);
            writer.WriteAttribute(CadEntityAttribute.Cad063, cadReservedForFutureValues.Attribute63.Value);
            writer.WriteAttribute(CadEntityAttribute.Cad421, cadReservedForFutureValues.Attribute421.Value);
        }
        return true;
    }

    /// <summary>
    /// For each container, the 092 type is written first, then its paths, then the 097 count and
    /// the 330 handles of its source boundary objects.
    /// </summary>
    private void WriteBoundaryPaths(List<CadHatchBoundaryPathContainer> paths, CadFileWriter writer)
    {
        foreach (CadHatchBoundaryPathContainer cadHatchBoundaryPathContainer in paths)
        {
            int pathType = cadHatchBoundaryPathContainer.PathType;
            writer.WriteAttribute(CadEntityAttribute.Cad092, cadHatchBoundaryPathContainer.PathType);
            // Bit value 2 of the path type selects the polyline form; for example, type 7 has the
            // bit and type 5 does not. Every path in a container is cast to the chosen form, so a
            // container that mixes forms throws InvalidCastException.
            if ((pathType & 2) == 2)
            {
                foreach (ICadBoundaryPath boundaryPath in cadHatchBoundaryPathContainer.BoundaryPath)
                {
                    CadPolylineBoundaryPath cadPolylineBoundaryPath = (CadPolylineBoundaryPath)boundaryPath;
                    writer.WriteAttribute(CadEntityAttribute.Cad072, cadPolylineBoundaryPath.HasBugle);
                    writer.WriteAttribute(CadEntityAttribute.Cad073, cadPolylineBoundaryPath.IsClosed);
                    // Vertices, and Bugles when HasBugle is set, are read by index up to
                    // MaxArrayLen, so both need at least that many entries.
                    writer.WriteAttribute(CadEntityAttribute.Cad093, cadPolylineBoundaryPath.MaxArrayLen);
                    for (int j = 0; j < cadPolylineBoundaryPath.MaxArrayLen; j++)
                    {
                        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, cadPolylineBoundaryPath.Vertices[j]);
                        if (cadPolylineBoundaryPath.HasBugle)
                        {
                            writer.WriteAttribute(CadEntityAttribute.Cad042, cadPolylineBoundaryPath.Bugles[j], false);
                        }
                    }
                }
            }
            else
            {
                foreach (ICadBoundaryPath boundaryPath in cadHatchBoundaryPathContainer.BoundaryPath)
                {
                    CadEdgeBoundaryPath cadEdgeBoundaryPath = (CadEdgeBoundaryPath)boundaryPath;
                    // NumberOfEdges is written as stored, while the loop below runs over Objects.
                    writer.WriteAttribute(CadEntityAttribute.Cad093, cadEdgeBoundaryPath.NumberOfEdges);
                    for (int i = 0; i < cadEdgeBoundaryPath.Objects.Count; i++)
                    {
                        // Objects and EdgeTypes must have equal counts. The check runs inside the
                        // loop, so an empty Objects list never reaches it.
                        if (cadEdgeBoundaryPath.Objects.Count != cadEdgeBoundaryPath.EdgeTypes.Count)
                        {
                            throw new Exception("EdgeObjectsCount != EdgeObjectDefinitions: This format is not supported yet");
                        }
                        writer.WriteAttribute(CadEntityAttribute.Cad072, cadEdgeBoundaryPath.EdgeTypes[i]);
                        // An edge object of a type other than these four gets only its 072 edge
                        // type written.
                        if (cadEdgeBoundaryPath.Objects[i] is CadBoundaryPathSpline)
                        {
                            this.WriteSpline((CadBoundaryPathSpline)cadEdgeBoundaryPath.Objects[i], writer);
                        }
                        else if (cadEdgeBoundaryPath.Objects[i] is CadBoundaryPathLine)
                        {
                            this.WriteLine((CadBoundaryPathLine)cadEdgeBoundaryPath.Objects[i], writer);
                        }
                        else if (cadEdgeBoundaryPath.Objects[i] is CadBoundaryPathCircularArc)
                        {
                            this.WriteArc((CadBoundaryPathCircularArc)cadEdgeBoundaryPath.Objects[i], writer);
                        }
                        else if (cadEdgeBoundaryPath.Objects[i] is CadBoundaryPathCircularEllipse)
                        {
                            this.WriteEllipse((CadBoundaryPathCircularEllipse)cadEdgeBoundaryPath.Objects[i], writer);
                        }
                    }
                }
            }
            // The 097 value comes from BoundaryObjectCount, while the 330 handles come from
            // enumerating SourceBoundaryObjects.
            writer.WriteAttribute(CadEntityAttribute.Cad097, cadHatchBoundaryPathContainer.BoundaryObjectCount);
            foreach (string value in cadHatchBoundaryPathContainer.SourceBoundaryObjects)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad330, value);
            }
        }
    }

    private void WriteEllipse(CadBoundaryPathCircularEllipse ellipse, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, ellipse.CenterPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, ellipse.MajorEndPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad040, ellipse.AxisRatio, false);
        double startAngle = ellipse.StartAngle;
        double endAngle = ellipse.EndAngle;
        // With CounterclockwiseFlag 1, both angles are mirrored as 360 minus the angle. For
        // example, a start of 30 and an end of 90 are written as 330 and 270.
        if (ellipse.CounterclockwiseFlag == 1)
        {
            startAngle = 360.0 - ellipse.StartAngle;
            endAngle = 360.0 - ellipse.EndAngle;
        }
        writer.WriteAttribute(CadEntityAttribute.Cad050, startAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad051, endAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad073, ellipse.CounterclockwiseFlag);
    }

    private void WriteArc(CadBoundaryPathCircularArc arc, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, arc.CenterPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad040, arc.Radius, false);
        writer.WriteAttribute(CadEntityAttribute.Cad050, arc.StartAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad051, arc.EndAngle, false);
        writer.WriteAttribute(CadEntityAttribute.Cad073, arc.CounterClockwize);
    }

    private void WriteLine(CadBoundaryPathLine line, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, line.FirstPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, line.SecondPoint);
    }

    private void WriteSpline(CadBoundaryPathSpline spline, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad094, spline.Degree);
        writer.WriteAttribute(CadEntityAttribute.Cad073, spline.Rational);
        writer.WriteAttribute(CadEntityAttribute.Cad074, spline.Periodirc);
        // The knot and control point counts are written as stored, while the values that follow
        // come from enumerating KnotValues and ControlPoints.
        writer.WriteAttribute(CadEntityAttribute.Cad095, spline.KnotsNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad096, spline.ControlPointsNumber);
        foreach (double knot in spline.KnotValues)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad040, knot, false);
        }
        for (int i = 0; i < spline.ControlPoints.Count; i++)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, spline.ControlPoints[i]);
            // A weight follows a control point only while WeightParams has an entry at that index.
            // A null list writes no weights.
            if (spline.WeightParams != null && i < spline.WeightParams.Count)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad042, spline.WeightParams[i], false);
            }
        }
        writer.WriteAttribute(CadEntityAttribute.Cad097, spline.FitPointsNumber);
        // FitPoints is read by index up to FitPointsNumber.
        for (int j = 0; j < spline.FitPointsNumber; j++)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, spline.FitPoints[j]);
        }
        // The tangents use the optional write, unlike the fit points above.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, spline.StartTangent);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, spline.EndTangent);
    }

    /// <summary>
    /// Each pattern line writes its angle, base point, offset and dash count, then DashLengthCount
    /// dash lengths read by index.
    /// </summary>
    private void WritePatternData(List<CadHatchPatternData> patterns, CadFileWriter writer)
    {
        foreach (CadHatchPatternData cadHatchPatternData in patterns)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad053, cadHatchPatternData.LineAngle, false);
            writer.WriteAttribute(CadEntityAttribute.Cad043, cadHatchPatternData.LineBasePoint.X, false);
            writer.WriteAttribute(CadEntityAttribute.Cad044, cadHatchPatternData.LineBasePoint.Y, false);
            writer.WriteAttribute(CadEntityAttribute.Cad045, cadHatchPatternData.LineOffset.X, false);
            writer.WriteAttribute(CadEntityAttribute.Cad046, cadHatchPatternData.LineOffset.Y, false);
            writer.WriteAttribute(CadEntityAttribute.Cad079, cadHatchPatternData.DashLengthCount);
            for (int i = 0; i < cadHatchPatternData.DashLengthCount; i++)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad049, cadHatchPatternData.DashLengths[i], false);
            }
        }
    }

}
