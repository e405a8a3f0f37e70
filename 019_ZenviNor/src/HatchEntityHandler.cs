/*
 * Reads a hatch entity from a bit stream into a CadHatch and writes it back in the same field
 * order, since fields carry no tags and the two sequences must mirror each other. Boundary paths
 * are either a polyline or a list of typed edges, chosen per path by bit 2 of its type. Pattern
 * definitions appear only for non-solid fills, and pixel size appears only if some path type has
 * bit 4 set. After reading, ReadExtraData links each path's BoundaryObjectCount to handle
 * references. Empty virtual hooks run before reading, before writing and after each spline.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.Primitives;

internal class HatchEntityHandler : CadEntityHandler2
{
	/// <summary>
	/// The hatch that reads fill and writes serialize; set by the constructor and replaced through
	/// OnEntityAssigned.
	/// </summary>
	private CadHatch hatch;

	public HatchEntityHandler(CadHatch hatch, AcDbObjectType objectType, DimensionData data)
		: base(hatch, objectType, data)
	{
		SetHatch(hatch);
	}

	protected CadHatch GetHatch()
	{
		return hatch;
	}

	protected void SetHatch(CadHatch value)
	{
		hatch = value;
	}

	/// <summary>
	/// Fills the hatch straight from the stream and always returns true; any change to the field
	/// order here must be made in HasExtraData too.
	/// </summary>
	public override bool HasExtendedData()
	{
		BeforeRead();
		GetHatch().Elevation = ReadDoubleField();
		Read3DPointInto(GetHatch().ExtrusionDirection);
		GetHatch().PatternName = ReadText();
		GetHatch().SolidFillFlag = (short)(ReadBit() ? 1 : 0);
		GetHatch().AssociativeFlag = (short)(ReadBit() ? 1 : 0);
		GetHatch().NumberOfBoundaries = ReadInt();
		// Becomes true once any boundary path type has bit 4 set and then stays true. For example,
		// path types 2 then 6 give 6 & 4 = 4, so pixel size is read after the pattern data.
		bool flag = false;
		for (int i = 0; i < GetHatch().NumberOfBoundaries; i++)
		{
			int pathType = ReadInt();
			if (!flag)
			{
				flag = (pathType & 4) == 4;
			}
			GetHatch().BoundaryPaths.Add(ReadBoundaryPath(pathType));
		}
		GetHatch().HatchStyle = ReadShort();
		GetHatch().HatchPatternType = ReadShort();
		// Angle, scale, double flag and pattern definitions are present only for non-solid fills;
		// a solid fill goes straight to the pixel size or seed points.
		if (GetHatch().SolidFillFlag == 0)
		{
			// The stream holds radians, while the model keeps degrees.
			GetHatch().HatchAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
			GetHatch().HatchScaleOrSpacing = ReadDoubleField();
			GetHatch().HatchPatternDoubleFlag = (short)(ReadBit() ? 1 : 0);
			GetHatch().NumberOfPatternDefinitions = ReadShort();
			for (int i = 0; i < GetHatch().NumberOfPatternDefinitions; i++)
			{
				GetHatch().PatternDefinitions.Add(ReadPatternData());
			}
		}
		if (flag)
		{
			GetHatch().PixelSize = ReadDoubleField();
		}
		GetHatch().NumberOfSeedPoints = ReadInt();
		for (int i = 0; i < GetHatch().NumberOfSeedPoints; i++)
		{
			// Seed points are read with X and Y only and cast to the 2D type the list holds.
			GetHatch().SeedPoints.Add((Cad2DPoint)ReadSeedPoint());
		}
		return true;
	}

	/// <summary>
	/// Writes the fields in exactly the order HasExtendedData reads them.
	/// </summary>
	protected override bool HasExtraData(BitWriter5 writer)
	{
		BeforeWrite();
		reader.WriteDouble(GetHatch().Elevation);
		reader.WritePoint3D(GetHatch().ExtrusionDirection);
		WriteText(GetHatch().PatternName);
		reader.WriteFlag(GetHatch().SolidFillFlag != 0);
		reader.WriteFlag(GetHatch().AssociativeFlag != 0);
		// NumberOfBoundaries is written as stored, so it must equal the number of BoundaryPaths
		// entries or the stream will not read back.
		reader.WriteInteger(GetHatch().NumberOfBoundaries);
		// Recomputed from the written path types the same way the reader does, so a pixel size is
		// written exactly when the reader will expect one.
		bool flag = false;
		foreach (CadHatchBoundaryPathContainer container in GetHatch().BoundaryPaths)
		{
			int pathType = container.PathType;
			if (!flag)
			{
				flag = (pathType & 4) == 4;
			}
			reader.WriteInteger(pathType);
			WriteBoundaryPath(container);
		}
		reader.WriteSmallInt(GetHatch().HatchStyle);
		reader.WriteSmallInt(GetHatch().HatchPatternType);
		if (GetHatch().SolidFillFlag == 0)
		{
			reader.WriteDouble(AngleConverter.DegreesToRadians(GetHatch().HatchAngle));
			reader.WriteDouble(GetHatch().HatchScaleOrSpacing);
			reader.WriteFlag(GetHatch().HatchPatternDoubleFlag != 0);
			// The definition count comes from the list itself, not from
			// NumberOfPatternDefinitions.
			reader.WriteSmallInt((short)GetHatch().PatternDefinitions.Count);
			foreach (CadHatchPatternData item in GetHatch().PatternDefinitions)
			{
				WritePatternData(item);
			}
		}
		if (flag)
		{
			reader.WriteDouble(GetHatch().PixelSize);
		}
		// NumberOfSeedPoints must match the SeedPoints entries for the written stream to read
		// back.
		reader.WriteInteger(GetHatch().NumberOfSeedPoints);
		foreach (Cad2DPoint item2 in GetHatch().SeedPoints)
		{
			WriteSeedPoint(item2);
		}
		return true;
	}

	/// <summary>
	/// Bit 2 of pathType picks the form: pathType 3 gives 3 &amp; 2 = 2, a polyline; pathType 1
	/// gives an edge list. Either way the container holds one path, followed by the source object
	/// count.
	/// </summary>
	private CadHatchBoundaryPathContainer ReadBoundaryPath(int pathType)
	{
		CadHatchBoundaryPathContainer cadHatchBoundaryPathContainer = new CadHatchBoundaryPathContainer();
		cadHatchBoundaryPathContainer.PathType = pathType;
		cadHatchBoundaryPathContainer.BoundaryPath = new List<ICadBoundaryPath>(1);
		if ((pathType & 2) != 2)
		{
			int num = ReadInt();
			CadEdgeBoundaryPath cadEdgeBoundaryPath = new CadEdgeBoundaryPath
			{
				NumberOfEdges = num
			};
			for (int i = 0; i < num; i++)
			{
				// Types 1 to 4 are line, arc, ellipse and spline; any other value is still
				// recorded in EdgeTypes but adds no object.
				byte edgeType = ReadByteValue();
				cadEdgeBoundaryPath.EdgeTypes.Add(edgeType);
				if (edgeType == 1)
				{
					cadEdgeBoundaryPath.Objects.Add(ReadLine());
				}
				if (edgeType == 2)
				{
					cadEdgeBoundaryPath.Objects.Add(ReadArc());
				}
				if (edgeType == 3)
				{
					cadEdgeBoundaryPath.Objects.Add(ReadEllipse());
				}
				if (edgeType == 4)
				{
					cadEdgeBoundaryPath.Objects.Add(ReadSpline());
				}
			}
			cadHatchBoundaryPathContainer.BoundaryPath.Add(cadEdgeBoundaryPath);
		}
		else
		{
			CadPolylineBoundaryPath cadPolylineBoundaryPath = new CadPolylineBoundaryPath();
			cadPolylineBoundaryPath.HasBugle = ReadBit();
			cadPolylineBoundaryPath.IsClosed = ReadBit();
			cadPolylineBoundaryPath.MaxArrayLen = ReadInt();
			cadPolylineBoundaryPath.Vertices = new List<Point2D>();
			// The bulge list is only allocated when HasBugle is set.
			if (cadPolylineBoundaryPath.HasBugle)
			{
				cadPolylineBoundaryPath.Bugles = new List<double>();
			}
			for (int i = 0; i < cadPolylineBoundaryPath.MaxArrayLen; i++)
			{
				// Each vertex is followed by its bulge when bulges are present.
				cadPolylineBoundaryPath.Vertices.Add(new Point2D(ReadDouble(), ReadDouble()));
				if (cadPolylineBoundaryPath.HasBugle)
				{
					cadPolylineBoundaryPath.Bugles.Add(ReadDoubleField());
				}
			}
			cadHatchBoundaryPathContainer.BoundaryPath.Add(cadPolylineBoundaryPath);
		}
		// Consumed later by ReadExtraData to know how many references belong to this path.
		cadHatchBoundaryPathContainer.BoundaryObjectCount = ReadInt();
		return cadHatchBoundaryPathContainer;
	}

	/// <summary>
	/// Find takes the first path of the needed kind; if the container has none, the cast yields
	/// null and the first member access throws.
	/// </summary>
	private void WriteBoundaryPath(CadHatchBoundaryPathContainer container)
	{
		if ((container.PathType & 2) != 2)
		{
			CadEdgeBoundaryPath cadEdgeBoundaryPath = (CadEdgeBoundaryPath)container.BoundaryPath.Find((ICadBoundaryPath path) => path is CadEdgeBoundaryPath);
			int numberOfEdges = cadEdgeBoundaryPath.NumberOfEdges;
			reader.WriteInteger(numberOfEdges);
			for (int i = 0; i < numberOfEdges; i++)
			{
				// Edge types and objects are paired by index, so Objects must line up with
				// EdgeTypes.
				short num = cadEdgeBoundaryPath.EdgeTypes[i];
				reader.WriteByte((byte)num);
				ICadBoundaryPathEntity cadBoundaryPathEntity = cadEdgeBoundaryPath.Objects[i];
				if (num == 1)
				{
					WriteLine((CadBoundaryPathLine)(object)cadBoundaryPathEntity);
				}
				if (num == 2)
				{
					WriteArc((CadBoundaryPathCircularArc)(object)cadBoundaryPathEntity);
				}
				if (num == 3)
				{
					WriteEllipse((CadBoundaryPathCircularEllipse)(object)cadBoundaryPathEntity);
				}
				if (num == 4)
				{
					WriteSpline((CadBoundaryPathSpline)(object)cadBoundaryPathEntity);
				}
			}
		}
		else
		{
			CadPolylineBoundaryPath cadPolylineBoundaryPath = (CadPolylineBoundaryPath)container.BoundaryPath.Find((ICadBoundaryPath path) => path is CadPolylineBoundaryPath);
			reader.WriteFlag(cadPolylineBoundaryPath.HasBugle);
			reader.WriteFlag(cadPolylineBoundaryPath.IsClosed);
			reader.WriteInteger(cadPolylineBoundaryPath.MaxArrayLen);
			for (int i = 0; i < cadPolylineBoundaryPath.MaxArrayLen; i++)
			{
				Point2D point2D = cadPolylineBoundaryPath.Vertices[i];
				reader.WriteReal(point2D.X);
				reader.WriteReal(point2D.Y);
				if (cadPolylineBoundaryPath.HasBugle)
				{
					reader.WriteDouble(cadPolylineBoundaryPath.Bugles[i]);
				}
			}
		}
		reader.WriteInteger(container.BoundaryObjectCount);
	}

	/// <summary>
	/// Reads two points, each as X then Y.
	/// </summary>
	private CadBoundaryPathLine ReadLine()
	{
		CadBoundaryPathLine cadBoundaryPathLine = new CadBoundaryPathLine();
		double x = ReadDouble();
		cadBoundaryPathLine.FirstPoint = new Point2D(x, ReadDouble());
		cadBoundaryPathLine.SecondPoint = new Point2D(ReadDouble(), ReadDouble());
		return cadBoundaryPathLine;
	}

	private void WriteLine(CadBoundaryPathLine line)
	{
		reader.WriteReal(line.FirstPoint.X);
		reader.WriteReal(line.FirstPoint.Y);
		reader.WriteReal(line.SecondPoint.X);
		reader.WriteReal(line.SecondPoint.Y);
	}

	/// <summary>
	/// Reads the center, radius, start and end angles converted to degrees, and the direction bit;
	/// WriteArc reverses each step.
	/// </summary>
	private CadBoundaryPathCircularArc ReadArc()
	{
		CadBoundaryPathCircularArc cadBoundaryPathCircularArc = new CadBoundaryPathCircularArc();
		double x = ReadDouble();
		cadBoundaryPathCircularArc.CenterPoint = new Point2D(x, ReadDouble());
		cadBoundaryPathCircularArc.Radius = ReadDoubleField();
		cadBoundaryPathCircularArc.StartAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		cadBoundaryPathCircularArc.EndAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		cadBoundaryPathCircularArc.CounterClockwize = (short)(ReadBit() ? 1 : 0);
		return cadBoundaryPathCircularArc;
	}

	private void WriteArc(CadBoundaryPathCircularArc arc)
	{
		reader.WriteReal(arc.CenterPoint.X);
		reader.WriteReal(arc.CenterPoint.Y);
		reader.WriteDouble(arc.Radius);
		reader.WriteDouble(AngleConverter.DegreesToRadians(arc.StartAngle));
		reader.WriteDouble(AngleConverter.DegreesToRadians(arc.EndAngle));
		reader.WriteFlag(arc.CounterClockwize != 0);
	}

	/// <summary>
	/// Like ReadArc, but with a major axis end point and an axis ratio in place of the radius.
	/// </summary>
	private CadBoundaryPathCircularEllipse ReadEllipse()
	{
		CadBoundaryPathCircularEllipse cadBoundaryPathCircularEllipse = new CadBoundaryPathCircularEllipse();
		double x = ReadDouble();
		cadBoundaryPathCircularEllipse.CenterPoint = new Point2D(x, ReadDouble());
		cadBoundaryPathCircularEllipse.MajorEndPoint = new Point2D(ReadDouble(), ReadDouble());
		cadBoundaryPathCircularEllipse.AxisRatio = ReadDoubleField();
		cadBoundaryPathCircularEllipse.StartAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		cadBoundaryPathCircularEllipse.EndAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		cadBoundaryPathCircularEllipse.CounterclockwiseFlag = (short)(ReadBit() ? 1 : 0);
		return cadBoundaryPathCircularEllipse;
	}

	private void WriteEllipse(CadBoundaryPathCircularEllipse ellipse)
	{
		reader.WriteReal(ellipse.CenterPoint.X);
		reader.WriteReal(ellipse.CenterPoint.Y);
		reader.WriteReal(ellipse.MajorEndPoint.X);
		reader.WriteReal(ellipse.MajorEndPoint.Y);
		reader.WriteDouble(ellipse.AxisRatio);
		reader.WriteDouble(AngleConverter.DegreesToRadians(ellipse.StartAngle));
		reader.WriteDouble(AngleConverter.DegreesToRadians(ellipse.EndAngle));
		reader.WriteFlag(ellipse.CounterclockwiseFlag != 0);
	}

	/// <summary>
	/// Knot and control point counts are narrowed to short. When Rational is 1, each control point
	/// is followed by its weight, and OnSplineRead runs only after the whole spline is read.
	/// </summary>
	private CadBoundaryPathSpline ReadSpline()
	{
		CadBoundaryPathSpline cadBoundaryPathSpline = new CadBoundaryPathSpline();
		cadBoundaryPathSpline.Degree = ReadInt();
		cadBoundaryPathSpline.Rational = (short)(ReadBit() ? 1 : 0);
		cadBoundaryPathSpline.Periodirc = (short)(ReadBit() ? 1 : 0);
		cadBoundaryPathSpline.KnotsNumber = (short)ReadInt();
		cadBoundaryPathSpline.ControlPointsNumber = (short)ReadInt();
		cadBoundaryPathSpline.KnotValues = new List<double>();
		cadBoundaryPathSpline.ControlPoints = new List<Point2D>();
		if (cadBoundaryPathSpline.Rational == 1)
		{
			cadBoundaryPathSpline.WeightParams = new List<double>();
		}
		for (int i = 0; i < cadBoundaryPathSpline.KnotsNumber; i++)
		{
			cadBoundaryPathSpline.KnotValues.Add(ReadDoubleField());
		}
		for (int i = 0; i < cadBoundaryPathSpline.ControlPointsNumber; i++)
		{
			Point2D item = new Point2D(ReadDouble(), ReadDouble());
			if (cadBoundaryPathSpline.Rational == 1)
			{
				cadBoundaryPathSpline.WeightParams.Add(ReadDoubleField());
			}
			cadBoundaryPathSpline.ControlPoints.Add(item);
		}
		OnSplineRead();
		return cadBoundaryPathSpline;
	}

	/// <summary>
	/// The counts are written from KnotsNumber and ControlPointsNumber while the loops walk the
	/// lists, so both must agree.
	/// </summary>
	private void WriteSpline(CadBoundaryPathSpline spline)
	{
		reader.WriteInteger(spline.Degree);
		reader.WriteFlag(spline.Rational != 0);
		reader.WriteFlag(spline.Periodirc != 0);
		reader.WriteInteger(spline.KnotsNumber);
		reader.WriteInteger(spline.ControlPointsNumber);
		foreach (double item in spline.KnotValues)
		{
			reader.WriteDouble(item);
		}
		for (int i = 0; i < spline.ControlPoints.Count; i++)
		{
			Point2D point2D = spline.ControlPoints[i];
			reader.WriteReal(point2D.X);
			reader.WriteReal(point2D.Y);
			if (spline.Rational == 1)
			{
				reader.WriteDouble(spline.WeightParams[i]);
			}
		}
		OnSplineWrite();
	}

	/// <summary>
	/// Reads the line angle in degrees, base point, offset and a short-counted list of dash
	/// lengths.
	/// </summary>
	private CadHatchPatternData ReadPatternData()
	{
		CadHatchPatternData cadHatchPatternData = new CadHatchPatternData();
		cadHatchPatternData.LineAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
		cadHatchPatternData.LineBasePoint.X = ReadDoubleField();
		cadHatchPatternData.LineBasePoint.Y = ReadDoubleField();
		cadHatchPatternData.LineOffset.X = ReadDoubleField();
		cadHatchPatternData.LineOffset.Y = ReadDoubleField();
		cadHatchPatternData.DashLengthCount = ReadShort();
		for (int i = 0; i < cadHatchPatternData.DashLengthCount; i++)
		{
			cadHatchPatternData.DashLengths.Add(ReadDoubleField());
		}
		return cadHatchPatternData;
	}

	private void WritePatternData(CadHatchPatternData patternData)
	{
		reader.WriteDouble(AngleConverter.DegreesToRadians(patternData.LineAngle));
		reader.WriteDouble(patternData.LineBasePoint.X);
		reader.WriteDouble(patternData.LineBasePoint.Y);
		reader.WriteDouble(patternData.LineOffset.X);
		reader.WriteDouble(patternData.LineOffset.Y);
		reader.WriteSmallInt((short)patternData.DashLengths.Count);
		foreach (double item in patternData.DashLengths)
		{
			reader.WriteDouble(item);
		}
	}

	/// <summary>
	/// Only X and Y are read; the caller casts the result to Cad2DPoint.
	/// </summary>
	private Cad3DPoint ReadSeedPoint()
	{
		Cad3DPoint cad3DPoint = new Cad3DPoint();
		cad3DPoint.X = ReadDouble();
		cad3DPoint.Y = ReadDouble();
		return cad3DPoint;
	}

	private void WriteSeedPoint(Cad2DPoint point)
	{
		reader.WriteReal(point.X);
		reader.WriteReal(point.Y);
	}

	/// <summary>
	/// Points the handler at a new entity; the cast throws if it is not a CadHatch.
	/// </summary>
	protected override void OnEntityAssigned(CadEntityBase entity)
	{
		SetHatch((CadHatch)entity);
	}

	protected virtual void BeforeRead()
	{
	}

	protected virtual void OnSplineRead()
	{
	}

	protected virtual void BeforeWrite()
	{
	}

	protected virtual void OnSplineWrite()
	{
	}

	/// <summary>
	/// Text fields of this entity go through the label reader and writer.
	/// </summary>
	internal override string ReadText()
	{
		return ReadLabel();
	}

	internal override void WriteText(string value)
	{
		WriteLabel(value);
	}

	/// <summary>
	/// One index runs across all paths, so each reference is used at most once and in path order.
	/// With counts 2 and 1, the first two matching references go to the first path and the third to
	/// the second. The method stops entirely once no match is left.
	/// </summary>
	public override void ReadExtraData(EntityCollection entities)
	{
		base.ReadExtraData(entities);
		int index = 0;
		foreach (CadHatchBoundaryPathContainer boundaryPath in GetHatch().BoundaryPaths)
		{
			for (int num = 0; num < boundaryPath.BoundaryObjectCount; num++)
			{
				HandleEntry entry = FindNextBoundaryReference(entities, ref index);
				if (entry == null)
				{
					return;
				}
				boundaryPath.SourceBoundaryObjects.Add(entry.GetHandle().ToString(ResourceStrings2.GetString(-923316904)));
			}
		}
	}

	/// <summary>
	/// Moves the index past every entry it checks and accepts only code 4 entries whose handle
	/// resolves in entities to a CadEntityHandler2. It returns null when the references run out.
	/// </summary>
	private HandleEntry FindNextBoundaryReference(EntityCollection entities, ref int index)
	{
		while (index < References.Count)
		{
			HandleEntry entry = References[index];
			index++;
			if (entry.GetCode() == 4 && entities.FindByHandle(entry.GetHandle()) is CadEntityHandler2)
			{
				return entry;
			}
		}
		return null;
	}
}
