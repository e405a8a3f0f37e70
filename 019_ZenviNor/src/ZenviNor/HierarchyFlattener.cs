/*
 * Flattens the paths of a tree of config nodes into one cached PathBuilder5 and returns it wrapped
 * in a StoreHandle. GetSnapshot rebuilds the cache only when none exists or isDirty is set,
 * walking each direct child depth-first through AppendPaths; otherwise each call wraps the same
 * cached builder.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ZenviNor;

internal sealed class HierarchyFlattener : ConfigNode2
{
	private PathBuilder5 cachedPath;

	private RegistryContext context;

	/// <summary>
	/// Starts true so that the first GetSnapshot call builds the cache; the build clears it.
	/// </summary>
	private bool isDirty = true;

	private PathBuilder5 resolver = new PathBuilder5();

	[SpecialName]
	public override RegistryContext GetContext()
	{
		return context;
	}

	[SpecialName]
	public override PathBuilder5 GetResolver()
	{
		return resolver;
	}

	public StoreHandle GetSnapshot(ConfigNode2 node)
	{
		ConfigNode2 child = null;
		if (cachedPath == null || isDirty)
		{
			cachedPath = new PathBuilder5();
			foreach (ConfigNode2 value in GetChildren().Values)
			{
				child = value;
				AppendPaths(child, cachedPath);
			}
			isDirty = false;
		}
		return new StoreHandle(cachedPath);
	}

	private void AppendPaths(ConfigNode2 node, PathBuilder5 target)
	{
		if (node != null)
		{
			if (node.GetResolver() != null)
			{
				PathBuilder5 builder = target;
				PolygonFillMode fillMode;
				// Fill mode is set on the shared target before each node's path is added:
				// Alternate for any context other than None, Winding otherwise.
				if (node.GetContext() != RegistryContext.None)
				{
					fillMode = PolygonFillMode.Alternate;
				}
				else
				{
					fillMode = PolygonFillMode.Winding;
				}
				builder.SetFillMode(fillMode);
				PathBuilder5 path = node.GetResolver();
				if (node.Handlers != null)
				{
					foreach (KeyValuePair<object, AffineMatrix8> item in node.Handlers)
					{
						path.ApplyTransform(item.Value);
					}
				}
				target.AddPath(path, false);
			}
			// Children are visited even when this node has no resolver, so nodes below a path-less
			// node still contribute.
			foreach (ConfigNode2 value in node.GetChildren().Values)
			{
				AppendPaths(value, target);
			}
		}
	}
}
