/*
 * Translates between layers and their positions in a full layer array. MapLayerIndices turns
 * selected layers into indices by layer id, and SelectLayers turns indices back into layers.
 * Instances pair such an index array with a bounding rectangle.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed class LayerIndexMap
{
	private int[] indices;

	private Rectangle bounds;

	public LayerIndexMap(int[] indices, Rectangle bounds)
	{
		if (indices == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109680148));
		}
		SetIndices(indices);
		SetBounds(bounds);
	}

	public int[] GetIndices()
	{
		return indices;
	}

	private void SetIndices(int[] value)
	{
		indices = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	private void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public static int[] MapLayerIndices(Layer[] allLayers, Layer[] selectedLayers)
	{
		if (allLayers == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109680131));
		}
		if (selectedLayers == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109680142));
		}
		int[] array = new int[selectedLayers.Length];
		for (int i = 0; i < selectedLayers.Length; i++)
		{
			Layer layer = selectedLayers[i];
			for (int j = 0; j < allLayers.Length; j++)
			{
				// The first layer with a matching id wins, and a selected layer with no match
				// leaves its slot at 0. For example, all [A, B, C] with selected [C, A] gives [2,
				// 0].
				if (allLayers[j].GetLayerId() == layer.GetLayerId())
				{
					array[i] = j;
					break;
				}
			}
		}
		return array;
	}

	public static Layer[] SelectLayers(Layer[] layers, int[] indices)
	{
		if (layers == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109680181));
		}
		if (indices == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109680160));
		}
		Layer[] array = new Layer[indices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			// An index outside layers throws IndexOutOfRangeException.
			array[i] = layers[indices[i]];
		}
		return array;
	}
}
