/// <summary>
/// Record of kind EMR_SETMAPMODE holding a map mode; the field starts as MM_TEXT, even in the copy
/// constructor.
/// </summary>
internal sealed class PixelModeRecord : ImageWrapper2
{
	private MapMode2 mode = MapMode2.MM_TEXT;

	public PixelModeRecord()
		: base(HandlerKey.EMR_SETMAPMODE)
	{
	}

	public PixelModeRecord(ImageWrapper2 source)
		: base(source)
	{
	}

	public MapMode2 GetMode()
	{
		return mode;
	}

	public void SetMode(MapMode2 value)
	{
		mode = value;
	}
}
