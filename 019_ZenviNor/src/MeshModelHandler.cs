/*
 * Turns a U3D line-set model into one open two-point path per line, each tagged with that line's
 * material index. The paths are produced lazily as the caller enumerates. Any other model type
 * yields nothing, and the scene context reports line display mode.
 */
using ZenviNor.FileFormats.U3d.Elements;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class MeshModelHandler : U3dSceneConverter
{
	[SpecialName]
	internal override DisplayMode CreateSceneContext()
	{
		return DisplayMode.Lines;
	}

	internal override IEnumerable<WeightedTarget> EnumerateEntities(U3dModel model, U3dImageRenderer renderer, Matrix4 transform)
	{
		U3dAuthorLineSet lineSet = model as U3dAuthorLineSet;
		if (lineSet == null)
		{
			yield break;
		}
		Vector3D2[] points = new Vector3D2[2];
		for (int lineIndex = 0; lineIndex < lineSet.PositionLines.Length; lineIndex++)
		{
			// The token is checked once per line, so a cancelled render stops between lines by
			// throwing OperationCanceledException.
			renderer.GetCancellationToken().ThrowIfCancellationRequested();
			U3dLineIndices line = lineSet.PositionLines[lineIndex];
			// A line stores two indices into Positions, and they are cast to int before being
			// used.
			points[0] = ToPoint3D(lineSet.Positions[(int)line.A]);
			points[1] = ToPoint3D(lineSet.Positions[(int)line.B]);
			foreach (Vector3D2 point in points)
			{
				TransformPoint(point, transform);
			}
			WeightedTarget target = default(WeightedTarget);
			target.Geometry = PathGeometry3.FromPointsAndClosed(points, false);
			// Materials are indexed per line, in step with PositionLines.
			target.Index = lineSet.MaterialsLines[lineIndex];
			yield return target;
		}
	}
}
