/*
 * Writes collected meshes to a STEP stream as coloured geometry. The constructor checks the
 * stream, the StpOptions and the image, and takes object precision from CAD rasterization options,
 * falling back to High. AfterAccept walks each colour's mesh and splits its polygon index list
 * into groups of two or three vertices. It turns each two-vertex group into a trimmed curve and
 * each three-vertex group into a face, grouped by colour. It then builds a new STEP image, copies
 * header values from the source image and writes it with that precision and an item count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;

internal sealed class StpMeshExporter : MeshExportVisitor
{
	private readonly bool useSimpleFaces;

	private readonly bool collectTriangles;

	private readonly Stream stream;

	private readonly StpOptions options;

	private readonly StpImage sourceImage;

	private readonly RasterizationQualityValue quality;

	internal StpMeshExporter(Stream output, ImageOptionsBase imageOptions, Image image)
	{
		useSimpleFaces = true;
		if (output == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923429666));
		}
		stream = output;
		options = imageOptions as StpOptions;
		if (options == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923277191));
		}
		if (image == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923429725));
		}
		sourceImage = image as StpImage;
		CadRasterizationOptions rasterizationOptions = options.VectorRasterizationOptions as CadRasterizationOptions;
		quality = (rasterizationOptions != null && rasterizationOptions.Quality != null) ? rasterizationOptions.Quality.ObjectsPrecision : RasterizationQualityValue.High;
	}

	protected override void AfterAccept()
	{
		// Stays null unless collectTriangles is set, and BuildImage then receives null.
		List<Vector3D2[]> triangles = collectTriangles ? new List<Vector3D2[]>() : null;
		Dictionary<ColorRgba, List<StepRepresentationItem>> itemsByColor = new Dictionary<ColorRgba, List<StepRepresentationItem>>();
		Vector3D2[] points = new Vector3D2[3];
		int[] indices = new int[3];
		int itemCount = 0;
		foreach (ColorRgba color in GetColorIndices().Keys)
		{
			if (!GetColorIndices().TryGetValue(color, out int meshIndex))
			{
				continue;
			}
			if (!GetMeshes().TryGetValue(meshIndex, out SimpleMesh mesh))
			{
				continue;
			}
			// The item count sums vertex coordinates and polygon indices over all meshes and is
			// passed to the StepWriter.
			itemCount += mesh.Vertices.Count + mesh.PolygonVerticesIndices.Count;
			int position = 0;
			while (position < mesh.PolygonVerticesIndices.Count)
			{
				int count = 0;
				while (count < indices.Length)
				{
					indices[count] = mesh.PolygonVerticesIndices[position];
					// A negative entry marks the last vertex of a polygon; a group also ends after
					// three entries without one.
					bool isLast = indices[count] < 0;
					position++;
					count++;
					if (isLast)
					{
						// The end marker is turned back into a vertex index before its offset is
						// computed.
						indices[count - 1] = SimpleMesh.EncodeEndOfPolygon(indices[count - 1]);
						break;
					}
				}
				// Vertices is a flat x, y, z list, so vertex index 2 starts at offset 6 and reads
				// Vertices[6], [7] and [8].
				int first = indices[0] * 3;
				int second = indices[1] * 3;
				int third = indices[2] * 3;
				switch (count)
				{
				case 2:
				{
					points[0] = new Vector3D2(mesh.Vertices[first], mesh.Vertices[first + 1], mesh.Vertices[first + 2]);
					points[1] = new Vector3D2(mesh.Vertices[second], mesh.Vertices[second + 1], mesh.Vertices[second + 2]);
					StepTrimmedCurve curve = StepGeometryBuilder.CreateTrimmedCurve(points[0], points[1]);
					if (!itemsByColor.ContainsKey(color))
					{
						itemsByColor.Add(color, new List<StepRepresentationItem> { curve });
					}
					else
					{
						itemsByColor[color].Add(curve);
					}
					break;
				}
				case 3:
				{
					points[0] = new Vector3D2(mesh.Vertices[first], mesh.Vertices[first + 1], mesh.Vertices[first + 2]);
					points[1] = new Vector3D2(mesh.Vertices[second], mesh.Vertices[second + 1], mesh.Vertices[second + 2]);
					points[2] = new Vector3D2(mesh.Vertices[third], mesh.Vertices[third + 1], mesh.Vertices[third + 2]);
					StepFace face = useSimpleFaces ? StepGeometryBuilder.CreateFace(points) : StepGeometryBuilder.CreateAdvancedFace(points);
					// A null face is left out of the colour group.
					if (face != null)
					{
						if (!itemsByColor.ContainsKey(color))
						{
							itemsByColor.Add(color, new List<StepRepresentationItem> { face });
						}
						else
						{
							itemsByColor[color].Add(face);
						}
					}
					if (collectTriangles)
					{
						triangles.Add(points);
					}
					break;
				}
				// Only a one-entry group reaches here, since each group reads at least one entry
				// and at most three.
				default:
					throw new NotImplementedException();
				}
			}
		}
		StpImage image = StepGeometryBuilder.BuildImage(itemsByColor, useSimpleFaces, triangles);
		image.CopyHeaderValues(sourceImage);
		StepWriter writer = new StepWriter(image, quality, itemCount);
		writer.bpdt(stream, false);
	}
}
