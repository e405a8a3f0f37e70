/*
 * Serializes a CAD hatch as a HATCH object in a bit stream. HasExtraData writes the header values,
 * every boundary path, the style and pattern data, an optional pixel size and the seed points, in
 * a fixed order that a reader depends on. CollectReferences turns the source-object handles of
 * each boundary into handle entries. Private helpers each write one edge, pattern line or seed
 * point. Two empty virtual hooks let subclasses act before writing and after each spline.
 */
using System;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.Primitives;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;

internal class HatchObjectWriter : EntityHandlerBase
{
	//fields private declaration---------------------------------------------
	private global::ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch hatch;

	#region constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="HatchObjectWriter" /> class.
	/// </summary>
	/// <param name="context">The context.</param>
	/// <param name="obj">The hatch.</param>
	/// <param name="group">The group data.</param>
	public HatchObjectWriter(BitWriter5 context, global::ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch obj, DimensionData group)
		: base(context, obj, AcDbObjectType.HATCH, group)
	{
		SetHatch(obj);

	}

	#endregion

	#region methods

	//properties--------------------------------------------
	protected global::ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch GetHatch()
	{
		return hatch;
	}

	protected void SetHatch(global::ZenviNor.FileFormats.Cad.CadObjects.Hatch.CadHatch value)
	{
		this.hatch = value;
	}
	protected override bool HasExtraData() 
    {
		OnBeforeWrite();

		WriteDouble(GetHatch().Elevation);
		WritePoint3D(GetHatch().ExtrusionDirection);
		WriteString(GetHatch().PatternName);

		WriteFlag(GetHatch().SolidFillFlag != 0);
		WriteFlag(GetHatch().AssociativeFlag != 0);
		// The count comes from NumberOfBoundaries, not from BoundaryPaths, so the two must agree
		// for the following loop to be readable.
		WriteInteger(GetHatch().NumberOfBoundaries);

		bool flag = false;
		int pathType;
		foreach (CadHatchBoundaryPathContainer b in GetHatch().BoundaryPaths)
		{
			pathType = b.PathType;
			if (flag == false)
			{
				// Once any path has bit 4 set, the flag stays true, and PixelSize is written after
				// the pattern data; path types 1 then 5 set it, because 5 & 4 == 4.
				flag = (pathType & 4) == 4;
			}
			WriteInteger(pathType);
			WriteBoundaryPath(b);//write boundary paths--------------------------------------
		}
		WriteSmallInt(GetHatch().HatchStyle);
		WriteSmallInt(GetHatch().HatchPatternType);

		// Solid fills skip angle, scale, double flag and pattern lines entirely; the angle is
		// stored in radians, so 45 degrees becomes about 0.785.
		if (GetHatch().SolidFillFlag == 0)
		{
			WriteDouble(AngleConverter.DegreesToRadians(GetHatch().HatchAngle));
			WriteDouble(GetHatch().HatchScaleOrSpacing);
			WriteFlag(GetHatch().HatchPatternDoubleFlag != 0);
			WriteSmallInt((short)GetHatch().PatternDefinitions.Count);
			foreach (CadHatchPatternData p in GetHatch().PatternDefinitions)
			{
				WritePatternLine(p);
			}
		}
		if (flag == true)
		{
			WriteDouble(GetHatch().PixelSize);
		}
		WriteInteger(GetHatch().NumberOfSeedPoints);
		foreach (Cad2DPoint p in GetHatch().SeedPoints)
		{
			WriteSeedPoint(p);
		}
		// Always reports true once every field is written.
		return true;
	}
    public override void CollectReferences(ItemCollection12 a)
    {
	    base.CollectReferences(a);
	    foreach (CadHatchBoundaryPathContainer pathContainer in GetHatch().BoundaryPaths)
	    {
	        foreach (string pointerHandle in pathContainer.SourceBoundaryObjects)
	        {
	            // Each handle is a hex string, so "1A" becomes 26; a string that is not valid hex
	            // makes Convert.ToInt64 throw a FormatException.
	            long longHandle = Convert.ToInt64(pointerHandle, 16);
	            HandleEntry entry = new HandleEntry();
	            entry.SetCode(4);
	            entry.SetIndex(CountSignificantBytes(longHandle));
	            entry.SetHandle(longHandle);
	            clix.Add(entry);
            }
	    }
	}
    /// <summary>
    /// Empty hook run first in HasExtraData, before any hatch field is written.
    /// </summary>
    protected virtual void OnBeforeWrite()
    {
    }

    /// <summary>
    /// Empty hook run after each spline edge finishes writing.
    /// </summary>
    protected virtual void OnSplineWritten()
    {
    }

    /// <summary>
    /// Routes every string, including the pattern name, through WriteStringField.
    /// </summary>
    public override void WriteString(string value)
    {
	    WriteStringField(value);
    }
	private void WriteBoundaryPath(CadHatchBoundaryPathContainer container) {
		// A path with bit 2 clear is written as an edge list; for example, type 1 takes this
		// branch, while types 2 and 3 take the polyline branch.
		if ((container.PathType & 2) != 2) {
            //Edge type boundary path
            CadEdgeBoundaryPath pathEdge = (CadEdgeBoundaryPath)container.BoundaryPath.Find(x => x is CadEdgeBoundaryPath);
			int numberOfEdges = pathEdge.NumberOfEdges;
			WriteInteger(numberOfEdges);
			for (int i = 0; i < numberOfEdges; i++) {
				short edgeType = pathEdge.EdgeTypes[i];
				WriteByte((byte)edgeType);
				ICadBoundaryPathEntity entity = pathEdge.Objects[i];
				// An edge type outside 1 to 4 writes only its type byte and no geometry.
				switch (edgeType) {
					case 1:
						WriteLineEdge((CadBoundaryPathLine)entity);
						break;
					case 2:
						WriteArcEdge((CadBoundaryPathCircularArc)entity);
						break;
					case 3:
						WriteEllipseEdge((CadBoundaryPathCircularEllipse)entity);
						break;
					case 4:
						WriteSplineEdge((CadBoundaryPathSpline)entity);
						break;
				}
			}
		} else {
			//Boundary type path
			CadPolylineBoundaryPath pathBoundary = (CadPolylineBoundaryPath)container.BoundaryPath.Find(x => x is CadPolylineBoundaryPath);
			WriteFlag(pathBoundary.HasBugle);
			WriteFlag(pathBoundary.IsClosed);
			WriteInteger(pathBoundary.MaxArrayLen);
			// When HasBugle is set, each vertex is followed by its bulge value, so Bugles must
			// hold at least MaxArrayLen entries.
			for (int i = 0; i < pathBoundary.MaxArrayLen; i++) {
				Point2D p = pathBoundary.Vertices[i];
				WriteReal(p.X);
				WriteReal(p.Y);
				if (pathBoundary.HasBugle) {
					WriteDouble(pathBoundary.Bugles[i]);
				}
			}
		}
		// Written after either branch, closing every boundary path.
		WriteInteger(container.BoundaryObjectCount);
	}
	private void WriteLineEdge(  CadBoundaryPathLine data) {
		WriteReal(data.FirstPoint.X);
		WriteReal(data.FirstPoint.Y);
		WriteReal(data.SecondPoint.X);
		WriteReal(data.SecondPoint.Y);
	}

	private void WriteArcEdge(  CadBoundaryPathCircularArc data) {
		WriteReal(data.CenterPoint.X);
		WriteReal(data.CenterPoint.Y);
		WriteDouble(data.Radius);
		WriteDouble(AngleConverter.DegreesToRadians(data.StartAngle));
		WriteDouble(AngleConverter.DegreesToRadians(data.EndAngle));
		WriteFlag(data.CounterClockwize != 0);
	}

	private void WriteEllipseEdge(  CadBoundaryPathCircularEllipse data) {
		WriteReal(data.CenterPoint.X);
		WriteReal(data.CenterPoint.Y);
		WriteReal(data.MajorEndPoint.X);
		WriteReal(data.MajorEndPoint.Y);
		WriteDouble(data.AxisRatio);
		if (data.CounterclockwiseFlag != 0)
		{
			// Changes the passed edge's angles in place, so a start angle of 30 becomes 330 on the
			// stored object itself before conversion to radians.
			data.StartAngle = 360 - data.StartAngle;
			data.EndAngle = 360 - data.EndAngle;
		}
		WriteDouble(AngleConverter.DegreesToRadians(data.StartAngle));
		WriteDouble(AngleConverter.DegreesToRadians(data.EndAngle));
		WriteFlag(data.CounterclockwiseFlag != 0);
	}

	private void WriteSplineEdge(  CadBoundaryPathSpline data) {
		WriteInteger(data.Degree);
		WriteFlag(data.Rational != 0);
		WriteFlag(data.Periodirc != 0);
		WriteInteger(data.KnotsNumber);
		WriteInteger(data.ControlPointsNumber);
		foreach (double item in data.KnotValues) {
			WriteDouble(item);
		}
		// Weights are interleaved per control point only when Rational equals 1.
		for (int i = 0; i < data.ControlPoints.Count; i++) {
			Point2D p = data.ControlPoints[i];
			WriteReal(p.X);
			WriteReal(p.Y);
			if (data.Rational == 1) {
				WriteDouble(data.WeightParams[i]);
			}
		}
		OnSplineWritten();
	}

	private void WritePatternLine(  CadHatchPatternData data) {
		// Writes the angle in radians, then base point, offset and the counted dash lengths.
		WriteDouble(AngleConverter.DegreesToRadians(data.LineAngle));
		WriteDouble(data.LineBasePoint.X);
		WriteDouble(data.LineBasePoint.Y);
		WriteDouble(data.LineOffset.X);
		WriteDouble(data.LineOffset.Y);
		WriteSmallInt((short)data.DashLengths.Count);
		foreach (double item in data.DashLengths) {
			WriteDouble(item);
		}
	}
	private void WriteSeedPoint(  Cad2DPoint data) {
		WriteReal(data.X);
		WriteReal(data.Y);
	}

	#endregion
}
