/// <summary>
/// Holds a visibility flag and a brush value; CopyFrom takes both from another instance.
/// </summary>
internal sealed class SeriesStyle2
{
	private bool visible;

	private fjo brush;

	public bool GetVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	public fjo GetBrush()
	{
		return brush;
	}

	public void SetBrush(fjo value)
	{
		brush = value;
	}

	internal void CopyFrom(SeriesStyle2 other)
	{
		brush = other.brush;
		visible = other.visible;
	}
}
