/*
 * Base class for turning a U3D model into render targets. Subclasses supply the scene context and
 * the weighted targets. The helpers convert vectors, transform points in place and map mesh
 * material indices to colors.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.U3d;
using ZenviNor.FileFormats.U3d.Elements;

internal abstract class U3dSceneConverter {
	internal abstract DisplayMode CreateSceneContext();

	internal abstract IEnumerable<WeightedTarget> EnumerateEntities(U3dModel model, U3dImageRenderer renderer, Matrix4 transform);

	/// <summary>
	/// Scales each channel from the 0 to 1 range to 0 to 255 by truncation. For example, 0.5 gives
	/// 127, because 127.5 is cut down.
	/// </summary>
	private static ArgbColor3 ToColor(ColorRgba color) {
		return new ArgbColor3((int)(color.GetAlpha() * 255f), (int)(color.GetRed() * 255f), (int)(color.GetGreen() * 255f), (int)(color.GetBlue() * 255f));
	}

	protected Vector3D2 ToPoint3D(Vector3F vector) {
		return new Vector3D2(vector.X, vector.Y, vector.Z);
	}

	/// <summary>
	/// Uses w = 1 and keeps only x, y and z of the result. The point is changed in place, with no
	/// divide by w.
	/// </summary>
	protected void TransformPoint(Vector3D2 point, Matrix4 matrix) {
		double[] result = matrix.Transform(new double[] { point.GetX(), point.GetY(), point.GetZ(), 1d });
		point.SetX(result[0]);
		point.SetY(result[1]);
		point.SetZ(result[2]);
	}

	/// <summary>
	/// Returns null when there is no document, when the mesh name is unknown, or when the mesh has
	/// no materials.
	/// </summary>
	internal Dictionary<uint, ArgbColor3> BuildMaterialColors(U3dImage image, string nodeName, string meshName) {
		Dictionary<uint, ArgbColor3> colors = null;
		U3dAuthorMeshDescription mesh = null;
		if (image.GetDocument() != null) {
			if (image.GetDocument().MeshDescriptions.TryGetValue(meshName, out mesh) && mesh.NumMaterials > 0u) {
				colors = new Dictionary<uint, ArgbColor3>();
				for (uint index = 0u; index < mesh.NumMaterials; index++) {
					List<string> shaders;
					ColorRgba color = default(ColorRgba);
					// Indices past the end of the node's shader list, and nodes with no shaders,
					// get no entry.
					if (image.GetLogicalTree().GetNodeShaders().TryGetValue(nodeName, out shaders) && index < shaders.Count) {
						string material;
						// Tries shader to material to color first, then the shader name itself as
						// a color key. Indices that match neither are left out.
						if (image.GetLogicalTree().GetShaderMaterials().TryGetValue(shaders[(int)index], out material) && image.GetLogicalTree().GetMaterialColors().TryGetValue(material, out color) || image.GetLogicalTree().GetMaterialColors().TryGetValue(shaders[(int)index], out color)) {
							colors.Add(index, ToColor(color));
						}
					}
				}
			}
		}
		return colors;
	}
}
