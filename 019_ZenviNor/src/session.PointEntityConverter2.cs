/*
 * Renders CAD POINT entities as the marker shapes chosen by the drawing's PDMODE and sized by
 * PDSIZE, reusing the circle exporter base for the plain mode. Marker settings live in static
 * fields shared by every instance and are read from the header on the first Convert while
 * isDefault is false; SetPointSettingsLoaded(false) forces a re-read. Convert picks the shapes,
 * each built by a create*Path helper as polylines around the scaled point location, and applies
 * the view transform to the whole group.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class PointEntityConverter2 : CircleEntityExporter
{
	/// <summary>
	/// Half-extent of the markers: the circle radius, square half-side and tick length, with plus
	/// arms twice as long.
	/// </summary>
	private static float pdSize;

	/// <summary>
	/// Mode code from the PDMODE header entry, 0 when the entry is absent.
	/// </summary>
	private static short pdMode;

	/// <summary>
	/// True once the static marker settings have been read; shared by all instances.
	/// </summary>
	private static bool isDefault;

	[System.Runtime.CompilerServices.SpecialName]
	public override CadEntityTypeName GetEntityType()
	{
		return CadEntityTypeName.POINT;
	}

	internal static void SetPointSettingsLoaded(bool value)
	{
		isDefault = value;
	}

	public override NodeBase5 Convert(CadEntityBase entity, CadRenderer context, TransformEntry transformEntry)
	{
		CadCircle cadCircle;

		cadCircle = (CadCircle)entity;

		if (IsClosedAt(null, cadCircle.Radius * context.Scale))
		{
			return null;
		}

		PathContext pathContext = new PathContext();
		pathContext.SetSource((EntityFlags3)409);
		pathContext.SetQuality(context.GetRasterizationQuality());
		ShapeGroup result = pathContext;

		PenSettings pen = DashPatternHelper.CreatePenForLine(transformEntry);
		Matrix4 transformMatrixOrIdentity = GetTransform(context);

		result.SetPen(pen);

		// Settings are read from the first rendered context and then reused for later contexts
		// until reset.
		if (!isDefault)
		{
			initializeMarkParams(context);
		}

		Point3D point3D = GetCircleCenter(cadCircle, context);
		float num = GetSegmentCount(cadCircle);
		short num2 = pdMode;
		// Codes 2, 3 and 4 draw a plus, a cross or a tick; adding 32 adds a circle, 64 a square
		// and 96 both, while the bare codes 32, 64 and 96 add a filled dot instead of an inner
		// mark. Code 1 draws nothing, and unlisted codes return an empty transformed group.
		switch (num2)
		{
		case 0:
			// Discards the group built above and exports through the circle base class, which uses
			// the overrides below.
			return base.Convert(entity, context, transformEntry);
		case 1:
			return null;
		case 2:
			result.AddChild(createPlusmarkPath(point3D, num, context));
			break;
		case 3:
			result.AddChild(createXmarkPath(point3D, num, context));
			break;
		case 4:
			result.AddChild(createTickmarkPath(point3D, num, context));
			break;
		case 32:
			result.AddChild(createDotmarkPath(cadCircle, context, transformEntry));
			result.AddChild(createCirclemarkPath(point3D, num, context));
			break;
		case 33:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			break;
		case 34:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createPlusmarkPath(point3D, num, context));
			break;
		case 35:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createXmarkPath(point3D, num, context));
			break;
		case 36:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createTickmarkPath(point3D, num, context));
			break;
		case 64:
			result.AddChild(createDotmarkPath(cadCircle, context, transformEntry));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			break;
		case 65:
			result.AddChild(createSquaremarkPath(point3D, num, context));
			break;
		case 66:
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createPlusmarkPath(point3D, num, context));
			break;
		case 67:
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createXmarkPath(point3D, num, context));
			break;
		case 68:
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createTickmarkPath(point3D, num, context));
			break;
		case 96:
			result.AddChild(createDotmarkPath(cadCircle, context, transformEntry));
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			break;
		case 97:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			break;
		case 98:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createPlusmarkPath(point3D, num, context));
			break;
		case 99:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createXmarkPath(point3D, num, context));
			break;
		case 100:
			result.AddChild(createCirclemarkPath(point3D, num, context));
			result.AddChild(createSquaremarkPath(point3D, num, context));
			result.AddChild(createTickmarkPath(point3D, num, context));
			break;
		default:
			break;
		}
		TransformExtensions.ApplyTransform(result, context, transformMatrixOrIdentity, null);

		return result;
	}

	/// <summary>
	/// Points are drawn as full circles whatever the entity holds.
	/// </summary>
	protected override void GetArcAngles(CadCircle circle, bool isArc, out float startAngle, out float sweepAngle)
	{
		startAngle = 0f;
		sweepAngle = 360f;
	}

	protected override float GetScaleFactor(CadRenderer context, CadCircle circle)
	{
		// The dot radius is half the smaller of ComputeCircleAngle and 0.25, so at most 0.125;
		// e.g. 0.4 gives 0.125 and 0.1 gives 0.05.
		float num = (float)(Math.Min(ComputeCircleAngle(context, circle), 0.25) / 2.0);

		return num;
	}

	protected override Point3D GetCircleCenter(CadCircle circle, CadRenderer context)
	{
		Cad3DPoint pointLocation = ((CadPoint)circle).PointLocation;
		double num = 1.0;
		// Scales the location by the product of every enclosing insert's ScaleX, applied to all
		// three coordinates; with no inserts the factor stays 1, and inserts with ScaleX 2 and 0.5
		// cancel out.
		for (int i = context.GetInsertStack().Length - 1; i >= 0; i--)
		{
			num *= context.GetInsertStack()[i].ScaleX;
		}

		return new Point3D(pointLocation.X, pointLocation.Y, pointLocation.Z) * num;
	}

	protected override Matrix4 GetTransform(CadRenderer context)
	{
		Matrix4 num = ViewTransformBuilder.BuildViewTransform(context, true, false, true);

		return num;
	}

	protected override Brush3 CreateBrush(ArgbColor3 color)
	{
		return new SolidFill(color);
	}

	private static void initializeMarkParams(CadRenderer context)
	{
		// Without document info pdSize keeps the value it already had, zero on first use, and the
		// mode falls back to the base circle.
		if (context.DocumentInfo == null)
		{
			pdMode = 0;
			isDefault = true;
		}
		else
		{
			// The default marker half-size is 1.25% of the view height, e.g. 5 for a view height
			// of 400.
			pdSize = (float)(0.0125 * context.DocumentInfo.ViewHeight);
			pdMode = 0;
			if (context.GetEldeTix().Header != null)
			{
				if (context.GetEldeTix().Header.HeaderProperties.ContainsKey(CadHeaderAttribute.PDMODE))
				{
					pdMode = ((CadShortParameter)context.GetEldeTix().Header.HeaderProperties[CadHeaderAttribute.PDMODE][0]).Value;
					// PDSIZE is consulted only when PDMODE is present, and a value of 0 keeps the
					// default.
					if (context.GetEldeTix().Header.HeaderProperties.ContainsKey(CadHeaderAttribute.PDSIZE))
					{
						double value = ((CadDoubleParameter)context.GetEldeTix().Header.HeaderProperties[CadHeaderAttribute.PDSIZE][0]).Value;
						if (value != 0.0)
						{
							if (value < 0.0)
							{
								// A negative PDSIZE is relative to the view: -4 with view height
								// 400 gives 0.0025 × 4 × 400 = 4. A positive value is absolute and
								// halved, e.g. 10 gives 5.
								pdSize = (float)(0.0025 * Math.Abs(value) * context.DocumentInfo.ViewHeight);
							}
							else
							{
								pdSize = (float)(0.5 * value);
							}
						}
					}
				}
			}

			// Marked as loaded even when the header lacked both entries, so the defaults stay
			// until SetPointSettingsLoaded(false).
			isDefault = true;
		}
	}

	private static NodeBase5 createCirclemarkPath(Point3D arcCenter, float circleRadius, CadRenderer context)
	{
		// Arc tessellation quality follows the context's options and is High when no options are
		// set.
		RasterizationQualityValue rasterizationQualityValue = ((context.GetRasterizationOptions() == null) ? RasterizationQualityValue.High : context.GetRasterizationOptions().Quality.Arc);
		Point3D[] points = ArcTessellator.TessellateArc(pdSize, pdSize, arcCenter, 360f, 0f, 0f, rasterizationQualityValue);

		return createPointMarkPath(new List<Point3D[]> { points }, circleRadius, context);
	}

	/// <summary>
	/// An instance method because the dot radius, center and fill come from the virtual overrides;
	/// the dot is filled with a solid brush built from transformEntry.GetOwner().
	/// </summary>
	private NodeBase5 createDotmarkPath(CadCircle circle, CadRenderer context, TransformEntry transformEntry)
	{
		float num = GetScaleFactor(context, circle);
		RasterizationQualityValue rasterizationQualityValue = ((context.GetRasterizationOptions() == null) ? RasterizationQualityValue.High : context.GetRasterizationOptions().Quality.Arc);
		Point3D circleMarkCenter = GetCircleCenter(circle, context);

		Point3D[] points = ArcTessellator.TessellateArc(num, num, circleMarkCenter, 360f, 0f, 0f, rasterizationQualityValue);
		ShapeGroup line = (ShapeGroup)createPointMarkPath(new List<Point3D[]> { points }, GetSegmentCount(circle), context);

		Brush3 brush = CreateBrush(transformEntry.GetOwner());
		line.SetBrush(brush);

		return line;
	}

	private static NodeBase5 createPlusmarkPath(Point3D arcCenter, float circleRadius, CadRenderer context)
	{
		Point3D[] points = new Point3D[]
		{
			new Point3D(arcCenter.X, arcCenter.Y - pdSize * 2f),
			new Point3D(arcCenter.X, arcCenter.Y + pdSize * 2f)
		};
		Point3D[] points2 = new Point3D[]
		{
			new Point3D(arcCenter.X - pdSize * 2f, arcCenter.Y),
			new Point3D(arcCenter.X + pdSize * 2f, arcCenter.Y)
		};

		return createPointMarkPath(new List<Point3D[]> { points, points2 }, circleRadius, context);
	}

	private static NodeBase5 createXmarkPath(Point3D arcCenter, float circleRadius, CadRenderer context)
	{
		// Diagonal offsets of √2·pdSize put each cross end 2·pdSize from the center, matching the
		// plus arm length.
		float num = 1.414213f * pdSize;
		Point3D[] points = new Point3D[]
		{
			new Point3D(arcCenter.X - num, arcCenter.Y + num),
			new Point3D(arcCenter.X + num, arcCenter.Y - num)
		};
		Point3D[] points2 = new Point3D[]
		{
			new Point3D(arcCenter.X + num, arcCenter.Y + num),
			new Point3D(arcCenter.X - num, arcCenter.Y - num)
		};

		return createPointMarkPath(new List<Point3D[]> { points, points2 }, circleRadius, context);
	}

	private static NodeBase5 createSquaremarkPath(Point3D arcCenter, float circleRadius, CadRenderer context)
	{
		// Five points, the last repeating the first, so the polyline traces a closed square of
		// side 2·pdSize.
		Point3D[] points = new Point3D[5]
		{
			new Point3D(arcCenter.X - pdSize, arcCenter.Y - pdSize),
			new Point3D(arcCenter.X + pdSize, arcCenter.Y - pdSize),
			new Point3D(arcCenter.X + pdSize, arcCenter.Y + pdSize),
			new Point3D(arcCenter.X - pdSize, arcCenter.Y + pdSize),
			new Point3D(arcCenter.X - pdSize, arcCenter.Y - pdSize)
		};

		return createPointMarkPath(new List<Point3D[]> { points }, circleRadius, context);
	}

	private static NodeBase5 createTickmarkPath(Point3D arcCenter, float circleRadius, CadRenderer context)
	{
		Point3D[] points = new Point3D[2]
		{
			new Point3D(arcCenter.X, arcCenter.Y),
			new Point3D(arcCenter.X, arcCenter.Y + pdSize)
		};

		return createPointMarkPath(new List<Point3D[]> { points }, circleRadius, context);
	}

	/// <summary>
	/// Each point array becomes one polyline child; every point is multiplied by the same matrix,
	/// an extrusion for a default Cad3DPoint followed by a translation whose X is the passed
	/// circleRadius.
	/// </summary>
	private static NodeBase5 createPointMarkPath(List<Point3D[]> pathPoints, float circleRadius, CadRenderer context)
	{
		PathContext pathContext = new PathContext();
		pathContext.SetSource((EntityFlags3)409);
		pathContext.SetQuality(context.GetRasterizationQuality());
		ShapeGroup graphicsPath = pathContext;

		Matrix4 matrix = ViewTransformBuilder.CreateExtrusionMatrix(new Cad3DPoint()) * Matrix4.Translation(circleRadius, 1.0, 1.0);

		foreach (Point3D[] array in pathPoints)
		{
			List<Vector3D2> list = new List<Vector3D2>();
			for (int i = 0; i < array.Length; i++)
			{
				array[i].MultiplyBy(matrix);
				list.Add(new Vector3D2(array[i].X, array[i].Y, array[i].Z));
			}

			PathGeometry3 polyline = new PathGeometry3();
			polyline.AddPolyline(list.ToArray());

			graphicsPath.AddChild(polyline);
		}

		return graphicsPath;
	}
}
