/*
 * Converts STEP advanced faces by passing each one to the first static handler that supports its
 * surface type. The handler order in the list decides which one wins when types overlap. Both
 * enumerators are lazy, so the lookup happens only on iteration. A non-face item, a face without a
 * surface, or an unsupported surface type yields nothing.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class EntityHandlers : BaseShapeRenderer
{
	private static readonly List<StepGeometryBase> shapeHandlers = new List<StepGeometryBase>
	{
		new StepFaceConverter(),
		new FaceTessellator(),
		new ExtrusionShapeFactory()
	};

	[SpecialName]
	internal override int GetDimensionCount()
	{
		return 3;
	}

	[SpecialName]
	internal override List<StepItemType> GetSupportedItemTypes()
	{
		return new List<StepItemType> { StepItemType.AdvancedFace };
	}

	/// <summary>
	/// This yields shapes built with the renderer, while EnumerateAdvancedFaces yields converted
	/// entities without it.
	/// </summary>
	internal override IEnumerable<NodeBase5> EnumerateItemShapes(StepRepresentationItem item, StpRenderer renderer, Matrix4 transform)
	{
		StepAdvancedFace face = item as StepAdvancedFace;
		if (face == null || face.Plane == null)
		{
			yield break;
		}
		StepSurface surface = face.Plane;
		// Find returns the first match in list order.
		StepGeometryBase handler = shapeHandlers.Find(candidate => candidate.GetSupportedTypes().Contains(surface.ItemType));
		if (handler == null)
		{
			yield break;
		}
		foreach (NodeBase5 shape in handler.ReadRepresentations(item, renderer, transform))
		{
			yield return shape;
		}
	}

	internal static IEnumerable<ConvertedEntity> EnumerateAdvancedFaces(StepRepresentationItem item, Matrix4 transform)
	{
		StepAdvancedFace face = item as StepAdvancedFace;
		if (face == null || face.Plane == null)
		{
			yield break;
		}
		StepSurface surface = face.Plane;
		StepGeometryBase handler = shapeHandlers.Find(candidate => candidate.GetSupportedTypes().Contains(surface.ItemType));
		if (handler == null)
		{
			yield break;
		}
		foreach (ConvertedEntity entity in handler.ReadItems(item, transform))
		{
			yield return entity;
		}
	}
}
