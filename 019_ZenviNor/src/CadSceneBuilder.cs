/*
 * Builds a camera-framed, lit DrawingGroup from CAD entities on a layer, and can also return their
 * raw point arrays. Prepare reads the render mode, then BuildScene asks BuildMeshes for one filled
 * polyline per handler point array and runs the result through PolygonMeshConverter. Prepare then
 * places the camera from the active viewport, picks a fov-based or width/height filter and adds a
 * default effect. The finished scene is cached in _scene and reused by GetBounds and
 * GetSceneObjects. GetEntityMeshes returns handler output directly, without building a scene.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;
using Point3D = ZenviNor.Primitives.Point3D;

/// <summary>
/// Builds a renderable scene from CAD entities.
/// </summary>
internal sealed class CadSceneBuilder
{
	#region Fields

	/// <summary>
	/// Cached scene, null until the first Prepare. Once set, BuildScene returns it unchanged, so
	/// later calls with other entities or layers reuse the first scene.
	/// </summary>
	private DrawingGroup _scene;

	/// <summary>
	/// The CAD renderer
	/// </summary>
	private readonly CadRenderer _renderer;

	/// <summary>
	/// Selected render mode
	/// </summary>
	private RenderMode3D _renderMode;

	#endregion

	public CadSceneBuilder(CadRenderer renderer)
	{
		_renderer = renderer;
	}

	/// <summary>
	/// The extremes start inverted so that any accumulated point replaces them. The meshes built
	/// here are only tested for null; the bounds come from the cached scene that Prepare built.
	/// </summary>
	internal bool GetBounds(CadEntityBase[] entities, string layerName, out Vector3D2 outMin, out Vector3D2 outMax)
	{
		outMin = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
		outMax = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);

		Prepare(entities, layerName);
		var mesh = BuildMeshes(entities, layerName);
		if (mesh != null)
			_scene.Recalculate(ref outMin, ref outMax, new Transform2(), false);
		return true;
	}

	/// <summary>
	/// Each entity that passes the renderer's layer filter and has a registered handler yields a
	/// list of point arrays, and each array becomes one solid-filled ShapeGroup. Cancellation is
	/// checked before the try, so it propagates; any other exception skips only that entity and is
	/// traced.
	/// </summary>
	private VisitableNode2 BuildMeshes(CadEntityBase[] entities, string layerName)
	{
		VisitableNode2 outSet = new VisitableNode2();

		foreach (CadEntityBase entity in entities)
		{
			this._renderer.GetCancellationToken().ThrowIfCancellationRequested();
			try
			{
				if (!this._renderer.ShouldRenderEntity(entity, layerName))
					continue;
				var ext = EntityHandlerRegistry.GetHandler(entity.TypeName);
				if (ext == null)
					continue;
				TransformEntry model = this._renderer.CreateEntityInput(entity);

				List<Vector3D2[]> list = ext.__nf40ca9cfee52633f85510f72(entity, this._renderer);
				if (list == null)
					continue;
				foreach (Vector3D2[] points in list)
				{
					// Material
					ArgbColor3 color = model.GetOwner();

					// Matching uses the label text for Dgn headers and Material otherwise. The
					// loop never breaks, so the last matching CadMaterial's ambient colour wins.
					foreach (var obj in this._renderer.GetEldeTix().Objects)
					{
						var handle = this._renderer.GetEldeTix().fnlq() == HeaderFlag.Dgn ? entity.GetLabelText() : entity.Material;
						if (obj.ObjectHandle == handle && obj is CadMaterial material)
						{
							color = new ArgbColor3(material.AmbientColor.Value);
						}
					}

					if (this._renderer.eldg == ExtrusionMode.Shaded)
					{
						// The points are copied into a new list because CreateShadedColor reverses
						// its list in place, and the array order must stay intact for the
						// polyline.
						color = CreateShadedColor(new List<Vector3D2>(points), model, entity.LayerName, entity.ColorId);
					}

					ShapeGroup mesh = new ShapeGroup();
					mesh.__na2028729eeacc9e341b77e27(new SolidFill(color));

					PathGeometry3 shape = new PathGeometry3();
					shape.AddPolyline(points);
					mesh.AddChild(shape);
					// In Wireframe mode the plain polyline is kept. Otherwise FACE3D and MESH get
					// the extended-data pair unless the extrusion mode is None, in which case they
					// are closed instead. Other types get the pair only if UseLightPipeline lists
					// them. For example, TEXT gets the pair and a type not listed gets neither.
					if (this._renderMode != RenderMode3D.Wireframe)
					{
						if ((IsFacetEntity(entity.TypeName) && this._renderer.eldg != ExtrusionMode.None) || (!IsFacetEntity(entity.TypeName) && UseLightPipeline(entity.TypeName)))
						{
							mesh.GetExtendedData().dnbg(ResourceStrings2.GetString(-923314374), ResourceStrings2.GetString(-923330650));
						}
						else if (IsFacetEntity(entity.TypeName))
						{
							shape.SetClosed(true);
						}
					}

					outSet.AddChild(mesh);
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceWarning("Entity {0} was skipped while building meshes: {1}", entity.TypeName, ex);
			}
		}
		return outSet;
	}

	/// <summary>
	/// Returns the prepared scene wrapped in a node
	/// </summary>
	internal VisitableNode2 GetSceneObjects(CadEntityBase[] entities, string layerName)
	{
		VisitableNode2 set = new VisitableNode2();

		// When a scene is already cached, the entities and layerName passed here are ignored.
		if (this._scene == null)
			this.Prepare(entities, layerName);

		set.AddChild(this._scene);
		return set;
	}

	private DrawingGroup BuildScene(CadEntityBase[] entities, string layerName, bool useEdges)
	{
		if (this._scene != null) return this._scene;

		DrawingGroup multithread = new DrawingGroup();
		ZenviNor.Color lightColour;

		VisitableNode2 mesh = BuildMeshes(entities, layerName);
		// BuildMeshes returns a new node, so conversion runs even when no entity produced
		// geometry.
		if (mesh != null)
		{
			PolygonMeshConverter builder = new PolygonMeshConverter(this._renderer.GetCancellationToken(), useEdges);
			builder.Accept(mesh);
			multithread = builder.GetDrawing();
		}

		Matrix42 cam;
		// With no observer rotation the transform is the identity. Otherwise the observer's 4x4
		// matrix is narrowed to float, row by row.
		if (this.IsIsometric())
		{
			cam = Matrix42.Identity();
		}
		else
		{
			Matrix4 m = this._renderer.GetRasterizationOptions().ObserverPoint.gfxh();
			var e = m.GetElements();
			cam = new Matrix42((float)e[0, 0], (float)e[0, 1], (float)e[0, 2], (float)e[0, 3],
					(float)e[1, 0], (float)e[1, 1], (float)e[1, 2], (float)e[1, 3],
					(float)e[2, 0], (float)e[2, 1], (float)e[2, 2], (float)e[2, 3],
					(float)e[3, 0], (float)e[3, 1], (float)e[3, 2], (float)e[3, 3]);
		}
		multithread.SetTransform(cam);

		DrawingGroup scene = multithread;
		lightColour = this._renderer.GetRasterizationOptions().BackgroundColor;
		byte A = lightColour.A;
		lightColour = this._renderer.GetRasterizationOptions().BackgroundColor;
		byte R = lightColour.R;
		lightColour = this._renderer.GetRasterizationOptions().BackgroundColor;
		byte G = lightColour.G;
		lightColour = this._renderer.GetRasterizationOptions().BackgroundColor;
		// The paint takes the background colour's alpha, red, green and blue bytes in that order;
		// scene and multithread are the same object.
		scene.SetPaint(new ColorRgba(Color2.fgne((int)A, (int)R, (int)G, (int)lightColour.B)));

		return multithread;
	}

	/// <summary>
	/// Prepares the scene and its camera
	/// </summary>
	/// <param name="entities"></param>
	/// <param name="layerName"></param>
	private void Prepare(CadEntityBase[] entities, string layerName)
	{
		// This must be set before BuildScene, because BuildMeshes reads _renderMode to decide
		// between closing shapes and tagging them.
		_renderMode = _renderer.GetRasterizationOptions().RenderMode3D;
		if (this._renderMode == RenderMode3D.SolidWithEdges)
		{
			this._scene = this.BuildScene(entities, layerName, true);
		}
		else
		{
			this._scene = BuildScene(entities, layerName, false);
		}

		// set camera view
		CadVportTableObject table = ViewTransformBuilder.FindActiveViewport(_renderer.GetEldeTix().ViewPorts);
		CadViewport viewport = _renderer.GetViewport();
		// A current viewport's render mode takes precedence over the table's view mode. Bit 0 of
		// the chosen value later selects the filter type.
		short vpRenderMode = viewport == null ? table.ViewMode : viewport.RenderMode;

		Vector33 lookFrom = new Vector33((float)(table.ViewDirection.X + table.ViewTargetPoint.X), (float)(table.ViewDirection.Y + table.ViewTargetPoint.Y), (float)(table.ViewDirection.Z + table.ViewTargetPoint.Z));
		Vector33 lookAt = new Vector33((float)table.ViewTargetPoint.X, (float)table.ViewTargetPoint.Y, (float)table.ViewTargetPoint.Z);
		BoundingBox2 cameraMatrix = this._scene.GetBounds();
		// dir is the target's offset from the scene centre. Subtracting it moves the eye to centre
		// plus view direction. Example: target (10,0,0), direction (0,0,5), centre (2,0,0) gives
		// dir (8,0,0), eye (2,0,5) and lookAt (2,0,0).
		Vector33 dir = lookAt - cameraMatrix.GetCenter();

		cameraMatrix = this._scene.GetBounds();
		lookAt = cameraMatrix.GetCenter();
		lookFrom = lookFrom - dir;

		// Vertical field of view in degrees, 2·atan(36/(2·LensLength)). A lens length of 50 gives
		// 2·atan(0.36), about 39.6°.
		double fovY = 2f * GeometryMath.RadiansToDegrees(Math.Atan(36d / (2d * table.LensLength)));

		var zaxis = new Point3D(table.ViewDirection.X, table.ViewDirection.Y, table.ViewDirection.Z);
		zaxis = zaxis.Normalize();

		var xaxis = new Point3D(0, 1, 0, 1);
		Point3D upVector = new Point3D(0, 0, 1, 1);

		// When the view direction is nearly along Z (X and Y both under 1/64), crossing with Z-up
		// would give a near-zero vector, so the Y axis is used instead.
		if (Math.Abs(zaxis.X) < 1.0 / 64 && Math.Abs(zaxis.Y) < 1.0 / 64)
		{
			xaxis = Point3D.CrossProduct(xaxis, zaxis);
		}
		else
		{
			xaxis = Point3D.CrossProduct(upVector, zaxis);
		}
		xaxis = xaxis.Normalize();

		// This completes the orthonormal frame; yaxis is passed to the filter as the up vector.
		Point3D yaxis = Point3D.CrossProduct(zaxis, xaxis).Normalize();

		double aspect = 1.0;
		double height = table.ViewHeight;
		double width = table.ViewHeight * table.ViewAspectRatio;
		// With aspect fixed at 1, both sides become the larger one. Height 10 with ratio 1.5 gives
		// width 15, so height becomes 15.
		if (width / height > aspect)
			height = width / aspect;
		else
			width = aspect * height;

		cameraMatrix = this._scene.GetBounds();

		// The bounds radius sets the depth range around the eye distance. A radius below
		// float.Epsilon is replaced by 1 so that near and far stay apart.
		var focalDist = cameraMatrix.GetRadius();
		if(focalDist < float.Epsilon)
			focalDist = 1.0f;

		float length = (lookFrom - lookAt).Length();
		float n = length - focalDist;
		float f = length + focalDist;
		f = (float)(f * 1.05f);
		// The range is widened by 5% on each side. Eye distance 100 and radius 20 give n = 80·0.95
		// = 76 and f = 120·1.05 = 126.
		n = (float)(n * 0.95f);
		if ((vpRenderMode & 1) == 1)
		{
			this._scene.SetFilter(new BoundsRectangle(lookFrom, lookAt, new Vector33((float)yaxis.X, (float)yaxis.Y, (float)yaxis.Z),
				  (float)GeometryUtils.DegreesToRadians(fovY), 1.0f, n, f));
		}
		else
		{
			this._scene.SetFilter(new CurveSegment2(lookFrom, lookAt, new Vector33((float)yaxis.X, (float)yaxis.Y, (float)yaxis.Z),
				(float)width, (float)height, n, f));
		}

		// add a default material when none is set
		const float alight = 0.8f;
		// The effect is added only when none exists, so calling Prepare again does not stack
		// effects.
		if (!this._scene.HasEffects())
		{
			this._scene.GetEffects().Add(new TripleSumCalculator(this._scene.GetFilter().GetLength())
			{
				specularColor = new Vector33(0f),
				bpig = new Vector33(alight),
				diffuseColor = new Vector33(0.8f)
			});
		}
	}

	/// <summary>
	/// Creates a shaded color based on the entity color, its layer and the view direction
	/// </summary>
	private ArgbColor3 CreateShadedColor(List<Vector3D2> points, TransformEntry model, string layerName, short colorId)
	{
		var table = this._renderer.eldi;
		var viewdir = new Point3D(table.ViewDirection.X, table.ViewDirection.Y, table.ViewDirection.Z);
		viewdir = viewdir.Normalize();
		// Normals are taken for both windings; the in-place Reverse is why callers pass a copy.
		Vector3D2 frontNormal = CadColorResolver.ComputeNormalSum(points);
		points.Reverse();
		Vector3D2 backNormal = CadColorResolver.ComputeNormalSum(points);
		double coolFactor = 0.2, warmFactor = 0.6, coolBase = 0.4, warmBase = 0.4;
		Vector3D2 baseColor = new Vector3D2(model.GetOwner().Red2() / 255.0, model.GetOwner().Green2() / 255.0, model.GetOwner().Blue2() / 255.0);
		var layer = this._renderer.GetEldeTix().fnma().GetLayer(layerName);
		// When the entity's id is 7, or it is 256 and its layer's id is 7, pure black becomes a
		// white base and pure white becomes a black base.
		if (colorId == 7 || (colorId == 256 && layer.ColorId == 7))
		{
			if (model.GetOwner().Red2() == 0 && model.GetOwner().Green2() == 0 && model.GetOwner().Blue2() == 0)
				baseColor = new Vector3D2(1d, 1d, 1d);
			if (model.GetOwner().Red2() == 255 && model.GetOwner().Green2() == 255 && model.GetOwner().Blue2() == 255)
				baseColor = new Vector3D2(0d, 0d, 0d);
		}
		// With a white base, cool = (0.2,0.2,0.6) and warm = (0.4,0.4,0)+(0.6,0.6,0.6) =
		// (1,1,0.6).
		Vector3D2 cool = new Vector3D2(0d, 0d, coolBase) + baseColor * coolFactor;
		Vector3D2 warm = new Vector3D2(warmBase, warmBase, 0d) + baseColor * warmFactor;
		var xaxis = new Point3D(0, 1, 0, 1);
		var upVector = new Point3D(0, 0, 1, 1);
		Point3D zAxis;
		if (Math.Abs(viewdir.X) < 1.0 / 64 && Math.Abs(viewdir.Y) < 1.0 / 64)
		{
			zAxis = Point3D.CrossProduct(xaxis, viewdir);
		}
		else
		{
			zAxis = Point3D.CrossProduct(upVector, viewdir);
		}

		zAxis = zAxis.Normalize();
		// The light axis is built with the same cross-product rule as Prepare's xaxis.
		Vector3D2 light = new Vector3D2(zAxis.X, zAxis.Y, zAxis.Z);
		double dot;
		// If the front normal points against the view direction, the reversed-winding normal is
		// lit instead.
		if (Vector3D2.Dot(frontNormal, new Vector3D2(viewdir.X, viewdir.Y, viewdir.Z)) < 0)
		{
			// reverse order
			dot = Vector3D2.Dot(backNormal, light);
		}
		else
		{
			dot = Vector3D2.Dot(frontNormal, light);
		}
		// A dot of 1 gives pure cool, -1 gives pure warm and 0 an even mix. Channels are then
		// scaled by 255 and truncated, so 0.6 becomes 153.
		double weight = (1 + dot) / 2.0;
		Vector3D2 shade = cool * (weight) + warm * (1 - weight);
		return new ArgbColor3((int)(shade.GetX() * 255.0), (int)(shade.GetY() * 255.0), (int)(shade.GetZ() * 255.0));
	}

	private bool IsIsometric()
	{
		// This is true only when all three observer rotations are exactly zero.
		return (this._renderer.GetRasterizationOptions().ObserverPoint.AngleRotateX == 0f) && (this._renderer.GetRasterizationOptions().ObserverPoint.AngleRotateY == 0f) && (this._renderer.GetRasterizationOptions().ObserverPoint.AngleRotateZ == 0f);
	}

	/// <summary>
	/// These types receive the extended-data pair when they are not facet types and the mode is not
	/// Wireframe.
	/// </summary>
	private static bool UseLightPipeline(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName entityType)
	{
		switch (entityType)
		{
			case CadEntityTypeName.REGION:
			case CadEntityTypeName.PLANESURFACE:
			case CadEntityTypeName.FACE3D:
			case CadEntityTypeName.MESH:
			case CadEntityTypeName.EXTRUDEDSURFACE:
			case CadEntityTypeName.REVOLVEDSURFACE:
			case CadEntityTypeName.SWEPTSURFACE:
			case CadEntityTypeName.TOLERANCE:
			case CadEntityTypeName.TEXT:
			case CadEntityTypeName.MTEXT:
			case CadEntityTypeName.SOLID:
			case CadEntityTypeName.SOLID3D: return true;
			default:
				return false;
		}
	}

	private static bool IsFacetEntity(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName entityType)
	{
		switch (entityType)
		{
			case CadEntityTypeName.FACE3D: return true;
			case CadEntityTypeName.MESH: return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Handler lists are concatenated in entity order, and a null entities array gives an empty
	/// list. There is no cancellation check or exception handling here, so handler failures
	/// propagate.
	/// </summary>
	public List<Vector3D2[]> GetEntityMeshes(CadEntityBase[] entities, string layerName, bool usePolyline, bool wire)
	{
		var rv = new List<Vector3D2[]>();

		if (entities == null)
			return rv;

		foreach (var entity in entities)
		{
			if (this._renderer.ShouldRenderEntity(entity, layerName))
			{
				var ext = EntityHandlerRegistry.GetHandler(entity.TypeName);
				if (ext != null)
				{
					var allLists = ext.__nf40ca9cfee52633f85510f72(entity, this._renderer);
					if (allLists != null)
						rv.AddRange(allLists);
				}
			}
		}

		return rv;
	}
}
