/// <summary>
/// Represents a DXF handler for VIEW table entry.
/// </summary>
internal class ViewTableRecord : ViewTableEntry
{
	public override void ReadBody()
	{
		// Clears the buffer before the base body read runs.
		this.ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return this.ReadString();
	}

	protected override void ReadTail()
	{
		// Seeks to the owner handle first, so the base tail read starts from that position.
		this.SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void OnReadCustom()
	{
		// The lighting fields are read in a fixed order: bit, byte, double, double, color index.
		this.GetView().UseDefaultLights = this.ReadBit();
		this.GetView().DefaultLightingType = this.ReadByteValue();
		this.GetView().Brightness = this.ReadDoubleField();
		this.GetView().Contrast = this.ReadDoubleField();
		this.GetView().AbientColor = this.ReadColorIndex();
	}

	protected override void OnReadEnd()
	{
		// Converting the bit to a short stores 1 for true and 0 for false.
		this.GetView().CameraPlottable = global::System.Convert.ToInt16(this.ReadBit());
	}

	protected override void OnHandleRead(DwgObjectReader header)
	{
		if (header == null)
		{
			return;
		}
		// Only object types 123, 124 and 125 set BackgroundHandle, formatted from the handle with
		// a resource format string; other types leave it unchanged.
		switch ((int)header.GetObjectType())
		{
		case 123:
		case 124:
		case 125:
			this.GetView().BackgroundHandle = ((long)header.GetHandle2()).ToString(ResourceStrings2.GetString(-923316904));
			break;
		}
	}
}
