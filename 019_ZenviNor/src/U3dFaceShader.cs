/*
 * Converts a U3D mesh into one weighted path per triangular face for the faces display mode.
 * Models that are not meshes yield nothing, and faces with any index outside the position list are
 * skipped. Each face's three points are passed through the given matrix, built as a closed path
 * only in wireframe mode, and tagged with the face's shading id.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using ZenviNor.FileFormats.U3d.Elements;
using ZenviNor.ImageOptions;

internal sealed class U3dFaceShader : U3dSceneConverter
{
	[SpecialName]
	internal override DisplayMode CreateSceneContext()
	{
		return DisplayMode.Faces;
	}

	internal override IEnumerable<WeightedTarget> EnumerateEntities(U3dModel model, U3dImageRenderer renderer, Matrix4 transform)
	{
		U3dBaseMesh mesh = model as U3dBaseMesh;
		if (mesh == null)
		{
			yield break;
		}
		// Allocated once and overwritten for every face.
		Vector3D2[] points = new Vector3D2[3];
		foreach (U3dFace face in mesh.GetFaces())
		{
			CancellationToken token = renderer.GetCancellationToken();
			// Checked once per face, so a cancellation takes effect between faces.
			token.ThrowIfCancellationRequested();
			int positionCount = mesh.GetPositions().Count;
			// Each index is cast to int before the check, so one that comes out negative is also
			// rejected.
			if ((int)face.Positions.A < 0 || (int)face.Positions.A >= positionCount || (int)face.Positions.B < 0 || (int)face.Positions.B >= positionCount || (int)face.Positions.C < 0 || (int)face.Positions.C >= positionCount)
			{
				continue;
			}
			points[0] = ToPoint3D(mesh.GetPositions()[(int)face.Positions.A]);
			points[1] = ToPoint3D(mesh.GetPositions()[(int)face.Positions.B]);
			points[2] = ToPoint3D(mesh.GetPositions()[(int)face.Positions.C]);
			foreach (Vector3D2 point in points)
			{
				TransformPoint(point, transform);
			}
			WeightedTarget target = default(WeightedTarget);
			PathGeometry3 geometry;
			if (renderer.RenderMode != RenderMode3D.Wireframe)
			{
				geometry = PathGeometry3.FromPoints(points);
			}
			else
			{
				geometry = PathGeometry3.FromPointsAndClosed(points, true);
			}
			target.Geometry = geometry;
			target.Index = face.ShadingId;
			yield return target;
		}
	}
}
