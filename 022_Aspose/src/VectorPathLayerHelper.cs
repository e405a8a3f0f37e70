/*
 * Reads, writes and removes a layer's vector path data resource. GetVectorPath and SetVectorPath
 * first validate the layer, then use the first VectorPathDataResource among the layer's resources.
 * SetVectorPath rewrites that resource from an IPath as a list of records.
 * RemoveVectorPathResources replaces the resource array with one that excludes every vector path
 * resource.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Core.VectorPaths;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal static class VectorPathLayerHelper
{
	public static VectorPath GetVectorPath(Layer layer)
	{
		BitDepthHelpers.ValidateLayer(layer);
		// When a layer has no path resource, the VectorPath wraps a new VmskResource that
		// FindVectorPathResource does not attach to the layer.
		VectorPathDataResource resource = VectorPathLayerHelper.FindVectorPathResource(layer, true);
		return new VectorPath(resource);
	}

	public static VectorPath CreateVectorPath()
	{
		VectorPath vectorPath = new VectorPath();
		return vectorPath;
	}

	public static void SetVectorPath(Layer layer, IPath path, bool createIfMissing)
	{
		ExportScopeFactory.adox(12313);
		BitDepthHelpers.ValidateLayer(layer);
		VectorPathDataResource resource = VectorPathLayerHelper.FindVectorPathResource(layer, createIfMissing);
		VectorPathLayerHelper.ApplyPath(resource, path);
	}

	public static void RemoveVectorPathResources(Layer layer)
	{
		List<LayerResource> resources = new List<LayerResource>(layer.Resources);
		List<LayerResource> kept = new List<LayerResource>();
		for (int i = 0; i < resources.Count; i++)
		{
			LayerResource resource = resources[i];
			if (!(resource is VectorPathDataResource))
			{
				kept.Add(resource);
			}
		}
		layer.Resources = kept.ToArray();
	}

	private static void ApplyPath(VectorPathDataResource resource, IPath path)
	{
		// The path must be a VectorPath and each item a PathShape, because both are cast directly.
		// IsNotLinked is stored inverted.
		resource.Version = ((VectorPath)path).Version;
		resource.IsNotLinked = !((VectorPath)path).IsNotLinked;
		resource.IsDisabled = path.IsDisabled;
		resource.IsInverted = path.IsInverted;
		List<VectorPathRecord> list = new List<VectorPathRecord>();
		// The records start with a path fill rule record and an initial fill rule record, followed
		// by each shape's records in item order.
		list.Add(new PathFillRuleRecord(null));
		list.Add(new InitialFillRuleRecord(((VectorPath)path).IsFillStartsWithAllPixels));
		IPathShape[] shapes = path.GetItems();
		for (ushort index = 0; index < shapes.Length; index++)
		{
			PathShape pathShape = (PathShape)shapes[index];
			// Shape indices are renumbered from 0 in list order before each shape emits its
			// records.
			pathShape.ShapeIndex = index;
			list.AddRange(pathShape.ToVectorPathRecords());
		}
		resource.Paths = list.ToArray();
	}

	private static VectorPathDataResource FindVectorPathResource(Layer layer, bool createIfMissing)
	{
		VectorPathDataResource result = null;
		// Only the first matching resource is used; any later ones are ignored.
		foreach (LayerResource layerResource in layer.Resources)
		{
			VectorPathDataResource vectorPathResource = layerResource as VectorPathDataResource;
			if (vectorPathResource != null)
			{
				result = vectorPathResource;
				break;
			}
		}
		if (createIfMissing && result == null)
		{
			result = new VmskResource();
		}
		return result;
	}
}
