internal sealed partial class RenderSettings7
{
	/// <summary>
	/// Fields without an initializer start at their defaults, false, 0 and the zero value of
	/// RenderMode2, so scale and offset begin at 0 while zoom begins at 1.
	/// </summary>
	internal RenderMode2 mode;
	internal bool showGrid;
	internal bool snapToGrid;
	internal bool showLabels;
	internal bool showBounds;
	internal float scale;
	internal float offset;
	internal bool visible;
	internal bool locked;
	internal bool selectable;
	/// <summary>
	/// The title is looked up through ResourceStrings2 each time an instance is constructed.
	/// </summary>
	internal string title = ResourceStrings2.GetString(-923522113);
	internal float tolerance = 12.001f;
	/// <summary>
	/// Origin and anchor start from separate calls to Color2.fghq().
	/// </summary>
	internal Color2 origin = Color2.fghq();
	internal float zoom = 1f;
	internal Color2 anchor = Color2.fghq();
	internal float epsilon = 0.001f;
	public RenderSettings7()
	{
	}
}
