/// <summary>
/// Mutable pair of an int index and a PointMarker layer, with no checks on either value.
/// </summary>
internal sealed class LayerEntry3 : FontTableBase
{
	private int index;

	private PointMarker layer;

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int index_)
	{
		index = index_;
	}

	public PointMarker GetLayer()
	{
		return layer;
	}

	public void SetLayer(PointMarker layer_)
	{
		layer = layer_;
	}
}
