/*
 * Turns a positioned item's child nodes into either a ShapeGroup tree or a flat list of point
 * arrays. Both walks look up each child index in the shared node map and skip missing ids,
 * name-provider children and positioned children. They recurse into ModelGraph children and hand
 * PolygonBase children to the converter that ConverterRegistry3 returns. A ModelGraph child is
 * resolved, absorbs the current appearance and becomes the item's appearance, so later polygons
 * are converted with it. The item's appearance and position are changed in place during the walk.
 */
using System.Collections.Generic;
using ZenviNor.ImageOptions;

internal sealed class SceneNodeCollector : EntityConverter {
	/// <summary>
	/// The cast throws for any node that is not a PositionedItem. A non-null appearance is merged
	/// into the item's own graph, which also changes that graph for later calls.
	/// </summary>
	public ShapeGroup BuildNodes(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph appearance, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality) {
		PositionedItem item = (PositionedItem)node;
		ModelGraph graph = item.GetAppearance();
		if (appearance != null) {
			graph.MergeConstraints(appearance);
		}
		List<int> indices = item.GetIndices();
		return CollectShapes(item, indices, nodes, transform, viewTransform, graph, renderer, entry, quality);
	}

	/// <summary>
	/// Does the same setup as BuildNodes but collects point arrays instead of shapes.
	/// </summary>
	public List<Vector3D2[]> BuildPointLists(ValueNode node, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph appearance, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality) {
		PositionedItem item = (PositionedItem)node;
		ModelGraph graph = item.GetAppearance();
		if (appearance != null) {
			graph.MergeConstraints(appearance);
		}
		List<int> indices = item.GetIndices();
		return CollectPoints(item, indices, nodes, transform, viewTransform, graph, renderer, entry, quality);
	}

	private ShapeGroup CollectShapes(PositionedItem item, List<int> indices, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph appearance, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality) {
		ShapeGroup group = new ShapeGroup();
		foreach (int index in indices) {
			// Indices with no node in the map are skipped silently.
			if (!nodes.ContainsKey(index)) {
				continue;
			}
			ValueNode child = nodes[index];
			// The ModelGraph and PolygonBase checks below are separate ifs, so a node of both
			// types runs both branches.
			if (!(child is ElementNameProvider) && !(child is PositionedItem)) {
				if (child is ModelGraph) {
					ModelGraph graph = (ModelGraph)child;
					graph.Resolve(nodes);
					graph.MergeConstraints(appearance);
					// Later siblings and the nested walk use this graph as their appearance.
					appearance = graph;
					item.SetAppearance(graph);
					ShapeGroup childGroup = CollectShapes(item, graph.GetIndices(), nodes, transform, viewTransform, appearance, renderer, entry, quality);
					// A null from any nested walk aborts the whole build with null. Empty groups
					// are dropped instead of being added.
					if (childGroup == null) {
						return null;
					}
					if (childGroup.ChildCount() > 0) {
						group.AddChild(childGroup);
					}
				}
				if (child is PolygonBase) {
					PolygonBase polygon = (PolygonBase)child;
					ShapeGroup shapes = ConverterRegistry3.GetConverter(polygon).BuildNodes(polygon, nodes, transform, viewTransform, item.GetAppearance(), renderer, entry, quality);
					// This is set before the null check, so the item takes each polygon's position
					// even when that conversion fails, and the last polygon visited wins.
					item.SetPosition(polygon.GetPosition());
					if (shapes == null) {
						return null;
					}
					if (shapes.ChildCount() > 0) {
						group.AddChild(shapes);
					}
				}
			}
		}
		return group;
	}

	private List<Vector3D2[]> CollectPoints(PositionedItem item, List<int> indices, Dictionary<int, ValueNode> nodes, Matrix4 transform, Matrix4 viewTransform, ModelGraph appearance, CadRenderer renderer, TransformEntry entry, RasterizationQualityValue quality) {
		List<Vector3D2[]> points = new List<Vector3D2[]>();
		foreach (int index in indices) {
			if (!nodes.ContainsKey(index)) {
				continue;
			}
			ValueNode child = nodes[index];
			if (!(child is ElementNameProvider) && !(child is PositionedItem)) {
				if (child is ModelGraph) {
					ModelGraph graph = (ModelGraph)child;
					graph.Resolve(nodes);
					graph.MergeConstraints(appearance);
					appearance = graph;
					item.SetAppearance(graph);
					List<Vector3D2[]> childPoints = CollectPoints(item, graph.GetIndices(), nodes, transform, viewTransform, appearance, renderer, entry, quality);
					// Unlike the shape walk, a null from a nested graph is skipped here, and the
					// remaining children are still collected.
					if (childPoints != null) {
						points.AddRange(childPoints);
					}
				}
				if (child is PolygonBase) {
					PolygonBase polygon = (PolygonBase)child;
					List<Vector3D2[]> polygonPoints = ConverterRegistry3.GetConverter(polygon).BuildPointLists(polygon, nodes, transform, viewTransform, item.GetAppearance(), renderer, entry, quality);
					// A polygon that yields null still aborts the whole walk with null.
					if (polygonPoints == null) {
						return null;
					}
					points.AddRange(polygonPoints);
				}
			}
		}
		return points;
	}
}
