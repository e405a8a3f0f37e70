/*
 * Renders an OBJ image's shapes as groups of 3D paths. Each shape that passes the layer filter has
 * its face vertices transformed by the observer matrix. The vertices go into ShapeGroup nodes with
 * a black zero-width pen and a material brush, and CreatePage gathers the groups into one page.
 * The shape's face count, compared with a quality-dependent limit, chooses between one closed path
 * per face and one open path for the whole shape. Page bounds come from the image's bounding box
 * calculator.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Obj;
using ZenviNor.FileFormats.Obj.Mtl;
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class ObjImageRenderer : CadPageRenderer
{
	public override bool IsEmpty()
	{
		return true;
	}

	private ObjImage ObjImage
	{
		get { return (ObjImage)GetSourceImage(); }
	}

	public override IEnumerable<NodeBase5> EnumerateCanvases(int layoutIndex)
	{
		// Without an observer matrix, a default-constructed Matrix4 is used.
		Matrix4 matrix = GetRasterizationOptions().ObserverPoint.GetObservedPointMatrix() ?? new Matrix4();

		foreach (ObjShape shape in ObjImage.ObjRoot.Shapes)
		{
			if (!needRenderLayer(shape.Name))
				continue;

			Brush3 brush = getBrush(shape.MaterialId);
			bool performAccurateRendering = PerformAccurateRendering(shape);

			ShapeGroup ps = new ShapeGroup {
				Pen = new PenSettings(ArgbColor3.Black, 0f),
				Brush = brush
			};

			List<Vector3D2> vertices = new List<Vector3D2>();
			foreach (ObjFace face in shape.Faces)
			{
				// When PerformAccurateRendering is false, each face gets a fresh group and vertex
				// list and is yielded as a closed path. Otherwise one group and list collect all
				// faces of the shape.
				if (!performAccurateRendering)
				{
					ps = new ShapeGroup {
						Pen = new PenSettings(ArgbColor3.Black, 0f),
						Brush = brush
					};
					vertices = new List<Vector3D2>();
				}
				foreach (var vertexTextureNormal in face.VertexTextureNormals)
				{
					GetCancellationToken().ThrowIfCancellationRequested();

					// The modulo wraps the index into the vertex list: with 10 vertices, index 12
					// maps to 2. An empty vertex list makes this line throw.
					int vertexIndex = vertexTextureNormal.VertexIndex % ObjImage.ObjRoot.Vertices.Count;
					var vertex = ObjImage.ObjRoot.Vertices[vertexIndex];
					var vertexPoint = new Point3D(vertex.X, vertex.Y, vertex.Z, 1);
					vertexPoint.Multiply(matrix);

					bool cont = true;
					Vector3D2 polyPoint = new Vector3D2(vertexPoint.X, vertexPoint.Y, vertexPoint.Z);
					// In the merged mode, a point equal to one already collected is skipped, so a
					// shared corner appears once. The check scans the whole list each time.
					if (performAccurateRendering)
					{
						foreach (var pd in vertices)
						{
							if (pd.Equals(polyPoint))
							{
								cont = false;
								break;
							}
						}
					}
					if (cont)
						vertices.Add(polyPoint);
				}
				if (!performAccurateRendering)
				{
					ps.AddChild(PathGeometry3.FromPointsAndClosed(vertices.ToArray(), true));
					yield return ps;
				}
			}
			if (performAccurateRendering)
			{
				// The merged outline is left open because it spans many faces.
				ps.AddChild(PathGeometry3.FromPointsAndClosed(vertices.ToArray(), false));
				yield return ps;
			}
		}
	}

	protected override VisitableNode2 CreatePage(int layoutIndex)
	{
		VisitableNode2 page = new VisitableNode2();
		foreach (NodeBase5 node in EnumerateCanvases(layoutIndex))
		{
			page.AddChild(node);
		}
		return page;
	}

	private bool PerformAccurateRendering(ObjShape shape)
	{
		// The limits are 50 faces for Low, 500 for Medium and 1,000,000 otherwise. A 600-face
		// shape at Medium returns true and is drawn as one merged open path.
		int maxFaces = 1000000;
		if (GetRasterizationOptions().Quality.ObjectsPrecision == RasterizationQualityValue.Low)
		{
			maxFaces = 50;
		}
		if (GetRasterizationOptions().Quality.ObjectsPrecision == RasterizationQualityValue.Medium)
		{
			maxFaces = 500;
		}
		return shape.Faces.Count > maxFaces;
	}

	private Brush3 getBrush(int materialId)
	{
		// A negative material id means no material, which gives a null brush.
		ObjMaterial material = materialId >= 0 ? ObjImage.ObjRoot.Materials[materialId] : null;
		if (GetRasterizationOptions().DrawType == CadDrawTypeMode.UseObjectColor && material != null)
		{
			// Diffuse components are scaled from the 0–1 range to 0–255 and truncated, so 0.5
			// becomes 127.
			var color = new ArgbColor3((int)(material.Diffuse.Val1 * 255), (int)(material.Diffuse.Val2 * 255), (int)(material.Diffuse.Val3 * 255));
			// A colour equal to the background gives a null brush instead.
			if (color.ToArgb() != GetBackgroundColor().ToArgb())
			{
				return new SolidFill(color);
			}
		}
		return null;
	}

	private bool needRenderLayer(string layerName)
	{
		// A null or empty layer list draws every shape. Otherwise the name must match a listed
		// layer, ignoring case.
		if (GetRasterizationOptions().Layers == null || GetRasterizationOptions().Layers.Length == 0)
		{
			return true;
		}
		foreach (string layer in GetRasterizationOptions().Layers)
		{
			if (layer.Equals(layerName, StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
		}
		return false;
	}

	protected override bool GetPageBounds(int layoutIndex, out Vector3D2 minPoint, out Vector3D2 maxPoint)
	{
		ObjBoundsCalculator boundingBox = ObjImage.GetBoundingBoxObj();
		// Calculate runs before the min and max getters are read, and the method always reports
		// bounds as found.
		boundingBox.Calculate();

		float minX = boundingBox.GetMinX();
		float minY = boundingBox.GetMinY();
		float minZ = boundingBox.GetMinZ();
		float maxX = boundingBox.GetMaxX();
		float maxY = boundingBox.GetMaxY();
		float maxZ = boundingBox.GetMaxZ();

		minPoint = new Vector3D2(minX, minY, minZ);
		maxPoint = new Vector3D2(maxX, maxY, maxZ);
		return true;
	}

	internal override void ApplyImpact(PenOptions penOptions)
	{
		DashPatternHelper.SetPenOptions(penOptions);
	}
}
