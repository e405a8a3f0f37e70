/// <summary>
/// Holds six 16-bit values behind plain getters and setters: offset, size and spacing, each as an X
/// or width and a Y or height pair. All six start at zero, and the type sits on a RecordBase4 built
/// from an existing record. The setters do no checks, so any short, negative ones included, is
/// stored as given.
/// </summary>
internal sealed class SpacingInfo : RecordBase4
{
	private short									offsetX				= 0;
	private short									offsetY				= 0;
	private short									width				= 0;
	private short									height				= 0;
	private short									spacingX				= 0;
	private short									spacingY				= 0;


	internal SpacingInfo(RecordBase4 source)
		: base(source)
	{
	}

	internal short GetOffsetX()
	{
		return offsetX;
	}

	internal void SetOffsetX(short value)
	{
		offsetX					= value;
	}

	internal short GetOffsetY()
	{
		return offsetY;
	}

	internal void SetOffsetY(short value)
	{
		offsetY					= value;
	}

	internal short GetWidth()
	{
		return width;
	}

	internal void SetWidth(short value)
	{
		width					= value;
	}

	internal short GetHeight()
	{
		return height;
	}

	internal void SetHeight(short value)
	{
		height					= value;
	}

	internal short GetSpacingX()
	{
		return spacingX;
	}

	internal void SetSpacingX(short value)
	{
		spacingX					= value;
	}

	internal short GetSpacingY()
	{
		return spacingY;
	}

	internal void SetSpacingY(short value)
	{
		spacingY					= value;
	}
}
