/// <summary>
/// Holds a zoom value that starts at 25. Setting it calls the owner's SetDirtyFlag(false), while
/// CopyFrom copies the value without that call.
/// </summary>
internal sealed class ZoomSettings
{
	[Tracked]
	private ObjectStateHolder owner;

	private int zoom = 25;

	internal ZoomSettings(ObjectStateHolder stateHolder)
	{
		owner = stateHolder;
	}

	internal void CopyFrom(ZoomSettings other)
	{
		zoom = other.zoom;
	}

	internal int ZoomLevel()
	{
		return zoom;
	}

	internal void ZoomLevel(int value)
	{
		zoom = value;
		owner.SetDirtyFlag(false);
	}
}
