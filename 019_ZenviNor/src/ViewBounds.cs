/// <summary>
/// Holds a view origin and extent plus a separate clip origin and extent, all Offset2D values. The
/// default constructor and the parameterless ResetBounds use origin (0,0) and extent (7100,9600).
/// The two-point constructor sets the clip equal to the given bounds, and the copy constructor
/// takes all four values from another instance. ResetBounds changes only origin and extent, leaving
/// the clip as it was until SyncClip copies the current bounds into it or sets it to given values.
/// The setters are private, so these methods are the only way to change the fields after
/// construction.
/// </summary>
internal sealed class ViewBounds
{
	private Offset2D origin;

	private Offset2D extent;

	private Offset2D clipOrigin;

	private Offset2D clipExtent;

	internal ViewBounds(ViewBounds other)
	{
		SetOrigin(other.GetOrigin());
		SetExtent(other.GetExtent());
		SetClipOrigin(other.GetClipOrigin());
		SetClipExtent(other.GetClipExtent());
	}

	internal ViewBounds()
	{
		SetOrigin(new Offset2D(0f, 0f));
		SetExtent(new Offset2D(7100f, 9600f));
		SetClipOrigin(new Offset2D(0f, 0f));
		SetClipExtent(new Offset2D(7100f, 9600f));
	}

	internal ViewBounds(Offset2D newOrigin, Offset2D newExtent)
	{
		SetOrigin(newOrigin);
		SetExtent(newExtent);
		SetClipOrigin(newOrigin);
		SetClipExtent(newExtent);
	}

	internal Offset2D GetOrigin()
	{
		return origin;
	}

	private void SetOrigin(Offset2D value)
	{
		origin = value;
	}

	internal Offset2D GetExtent()
	{
		return extent;
	}

	private void SetExtent(Offset2D value)
	{
		extent = value;
	}

	internal Offset2D GetClipOrigin()
	{
		return clipOrigin;
	}

	private void SetClipOrigin(Offset2D value)
	{
		clipOrigin = value;
	}

	internal Offset2D GetClipExtent()
	{
		return clipExtent;
	}

	private void SetClipExtent(Offset2D value)
	{
		clipExtent = value;
	}

	internal void ResetBounds()
	{
		ResetBounds(new Offset2D(0f, 0f), new Offset2D(7100f, 9600f));
	}

	internal void ResetBounds(Offset2D newOrigin, Offset2D newExtent)
	{
		SetOrigin(newOrigin);
		SetExtent(newExtent);
	}

	internal void SyncClip()
	{
		SyncClip(GetOrigin(), GetExtent());
	}

	internal void SyncClip(Offset2D newOrigin, Offset2D newExtent)
	{
		SetClipOrigin(newOrigin);
		SetClipExtent(newExtent);
	}
}
