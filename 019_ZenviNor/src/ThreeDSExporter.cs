/*
 * Turns the meshes and color indices gathered by the visitor base into a 3DS image and writes it
 * to the output stream. Each color's polygon index list is read in groups of up to three.
 * Triangles go into one chain of meshes, and two-point segments with an arc midpoint go into a
 * separate chain. Vertices are deduplicated per mesh, and each color becomes a material whose face
 * groups list that color's faces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;
using ZenviNor.ImageOptions;

internal sealed class ThreeDSExporter : MeshExportVisitor
{
	private readonly Stream outputStream;

	private readonly ThreeDSOptions options;

	/// <summary>
	/// Throws ArgumentNullException for a null stream and ArgumentException for options that are
	/// not ThreeDSOptions.
	/// </summary>
	internal ThreeDSExporter(Stream stream, ImageOptionsBase imageOptions, Image image)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923429301));
		}
		outputStream = stream;
		options = imageOptions as ThreeDSOptions;
		if (options == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923277191));
		}
	}

	/// <summary>
	/// Starts a new mesh, with a fresh vertex lookup, when there is no mesh yet or when the
	/// additions would bring either count to 65535, which keeps every index within ushort range.
	/// For example, 65533 vertices plus 3 gives 65536, so a new mesh is added.
	/// </summary>
	private void EnsureMeshCapacity(ThreeDSImage image, ref ThreeDSMesh mesh, int faceCount, int vertexCount, ref SortedDictionary<Vector3F, int> vertexIndices)
	{
		if (mesh == null || mesh.Faces.Count + faceCount >= 65535 || mesh.Vertices.Count + vertexCount >= 65535)
		{
			int count = image.Meshes.Count;
			mesh = new ThreeDSMesh(count.ToString(ResourceStrings2.GetString(-923315062)));
			// The lookup is replaced together with the mesh because the indices it stores are
			// positions in that mesh's own vertex list.
			vertexIndices = new SortedDictionary<Vector3F, int>(new Vector3Comparer(1E-05));
			image.Meshes.Add(mesh);
		}
	}

	/// <summary>
	/// Returns false, with index 0, for a vertex that has a NaN or infinite coordinate. Otherwise
	/// it reuses the index of a vertex the comparer treats as equal, or appends the vertex and
	/// records its new position.
	/// </summary>
	private bool TryGetVertexIndex(List<Vector3F> vertices, SortedDictionary<Vector3F, int> vertexIndices, Vector3F vertex, out ushort index)
	{
		int vertexIndex = -1;
		index = 0;
		if (!float.IsNaN(vertex.X) && !float.IsNaN(vertex.Y) && !float.IsNaN(vertex.Z) && !float.IsInfinity(vertex.X) && !float.IsInfinity(vertex.Y) && !float.IsInfinity(vertex.Z))
		{
			if (vertexIndices.ContainsKey(vertex))
			{
				vertexIndex = vertexIndices[vertex];
			}
			else
			{
				vertexIndex = vertices.Count;
				vertices.Add(vertex);
				vertexIndices.Add(vertex, vertexIndex);
			}
			index = (ushort)vertexIndex;
		}
		return vertexIndex >= 0;
	}

	protected override void AfterAccept()
	{
		ThreeDSImage threeDSImage = new ThreeDSImage();
		Dictionary<ColorRgba, Dictionary<ThreeDSMesh, List<ushort>>> dictionary = new Dictionary<ColorRgba, Dictionary<ThreeDSMesh, List<ushort>>>();
		ThreeDSMesh triangleMesh = null;
		SortedDictionary<Vector3F, int> triangleVertices = null;
		ThreeDSMesh arcMesh = null;
		SortedDictionary<Vector3F, int> arcVertices = null;
		foreach (ColorRgba key in GetColorIndices().Keys)
		{
			int meshIndex = default(int);
			if (!GetColorIndices().TryGetValue(key, out meshIndex))
			{
				continue;
			}
			if (!GetMeshes().TryGetValue(meshIndex, out var mesh))
			{
				continue;
			}
			int[] array = new int[3];
			int position = 0;
			// Up to three indices are read per group. A negative index ends the polygon and is
			// passed through SimpleMesh.EncodeEndOfPolygon before it is used as an offset, so
			// count holds the group's vertex count.
			while (position < mesh.PolygonVerticesIndices.Count)
			{
				int count = 0;
				while (count < array.Length)
				{
					array[count] = mesh.PolygonVerticesIndices[position];
					bool isLast = array[count] < 0;
					position++;
					count++;
					if (isLast)
					{
						array[count - 1] = SimpleMesh.EncodeEndOfPolygon(array[count - 1]);
						break;
					}
				}
				// Offsets are multiplied by three because Vertices stores flat x, y, z floats;
				// thirdOffset is read only in the triangle case.
				int firstOffset = array[0] * 3;
				int secondOffset = array[1] * 3;
				int thirdOffset = array[2] * 3;
				Vector3F first = new Vector3F(mesh.Vertices[firstOffset], mesh.Vertices[firstOffset + 1], mesh.Vertices[firstOffset + 2]);
				Vector3F second = new Vector3F(mesh.Vertices[secondOffset], mesh.Vertices[secondOffset + 1], mesh.Vertices[secondOffset + 2]);
				// Only two- and three-index groups are handled. A one-index group, such as the
				// last index of a four-vertex polygon, throws NotSupportedException.
				switch (count)
				{
				case 2:
				{
					// A segment is exported only when a midpoint is found, and it becomes a
					// triangle made of its two ends and that midpoint.
					if (ArcInterpolator.TryGetArcMidpoint(first, second, out var midpoint))
					{
						EnsureMeshCapacity(threeDSImage, ref arcMesh, 1, 3, ref arcVertices);
						if (!dictionary.ContainsKey(key))
						{
							dictionary.Add(key, new Dictionary<ThreeDSMesh, List<ushort>>());
						}
						if (!dictionary[key].ContainsKey(arcMesh))
						{
							dictionary[key].Add(arcMesh, new List<ushort>());
						}
						// Because of the && chain, a face is added only when all three vertices
						// are finite; its index is then recorded under this color and mesh.
						if (TryGetVertexIndex(arcMesh.Vertices, arcVertices, first, out var encodedVertexIndex) && TryGetVertexIndex(arcMesh.Vertices, arcVertices, second, out var encodedVertexIndex2) && TryGetVertexIndex(arcMesh.Vertices, arcVertices, midpoint, out var encodedVertexIndex3))
						{
							arcMesh.AddFace(0, encodedVertexIndex, encodedVertexIndex2, encodedVertexIndex3, out var faceIndex);
							dictionary[key][arcMesh].Add(faceIndex);
						}
					}
					break;
				}
				case 3:
				{
					Vector3F third = new Vector3F(mesh.Vertices[thirdOffset], mesh.Vertices[thirdOffset + 1], mesh.Vertices[thirdOffset + 2]);
					EnsureMeshCapacity(threeDSImage, ref triangleMesh, 1, 3, ref triangleVertices);
					if (!dictionary.ContainsKey(key))
					{
						dictionary.Add(key, new Dictionary<ThreeDSMesh, List<ushort>>());
					}
					if (!dictionary[key].ContainsKey(triangleMesh))
					{
						dictionary[key].Add(triangleMesh, new List<ushort>());
					}
					if (TryGetVertexIndex(triangleMesh.Vertices, triangleVertices, first, out var encodedVertexIndex) && TryGetVertexIndex(triangleMesh.Vertices, triangleVertices, second, out var encodedVertexIndex2) && TryGetVertexIndex(triangleMesh.Vertices, triangleVertices, third, out var encodedVertexIndex3))
					{
						triangleMesh.AddFace(0, encodedVertexIndex, encodedVertexIndex2, encodedVertexIndex3, out var faceIndex);
						dictionary[key][triangleMesh].Add(faceIndex);
					}
					break;
				}
				default:
					throw new NotSupportedException();
				}
			}
		}
		if (dictionary != null && dictionary.Count > 0)
		{
			// Each color gets a material named from the running material count, with the color's
			// channels as its diffuse color. Every mesh holding faces of that color gets a face
			// group by that name listing those faces.
			foreach (ColorRgba color in dictionary.Keys)
			{
				string text = threeDSImage.Materials.Count.ToString(ResourceStrings2.GetString(-923344207));
				threeDSImage.Materials.Add(new ThreeDSMaterial(text)
				{
					DiffuseColor = new Vector3F(color.GetRed(), color.GetGreen(), color.GetBlue())
				});
				Dictionary<ThreeDSMesh, List<ushort>> meshFaces = dictionary[color];
				foreach (ThreeDSMesh targetMesh in meshFaces.Keys)
				{
					ThreeDSFaceMaterialGroup threeDSFaceMaterialGroup = targetMesh.FindFaceMaterialGroup(text);
					if (threeDSFaceMaterialGroup == null)
					{
						threeDSFaceMaterialGroup = new ThreeDSFaceMaterialGroup(text);
						targetMesh.FaceMaterialGroups.Add(threeDSFaceMaterialGroup);
					}
					threeDSFaceMaterialGroup.Faces.AddRange(meshFaces[targetMesh]);
				}
			}
		}
		new ThreeDSWriter(outputStream).Save(threeDSImage);
	}
}
