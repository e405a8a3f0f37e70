/*
 * Starts empty: a map from short group ids to layer lists, a map from names to ids, and a next-id
 * counter set to zero.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class LayerGroupIndex
{
	public LayerGroupIndex()
	{
		layersByGroup = new Dictionary<short, List<Layer>>();
		groupIdsByName = new Dictionary<string, short>();
		nextGroupId = 0;
	}
	
	private readonly Dictionary<short,List<Layer>> layersByGroup;
	private Dictionary<string, short> groupIdsByName;
	private short nextGroupId;
}
