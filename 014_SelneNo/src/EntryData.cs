/// <summary>
/// Plain holder for an image's width and height as unsigned values, a palette and a default palette
/// of ScanState4 entries, and a flag telling whether a palette is present. Setters assign without
/// validation, and the array setters keep the passed array reference rather than a copy.
/// </summary>
internal sealed class EntryData
{
	public uint GetImageWidth()
	{
		return this.imageWidth;
	}

	public void SetImageWidth(uint value)
	{
		this.imageWidth = value;
	}

	public uint GetImageHeight()
	{
		return this.imageHeight;
	}

	public void SetImageHeight(uint value)
	{
		this.imageHeight = value;
	}

	public ScanState4[] GetPalette()
	{
		return this.palette;
	}

	public void SetPalette(ScanState4[] value)
	{
		this.palette = value;
	}

	public ScanState4[] GetDefaultPalette()
	{
		return this.defaultPalette;
	}

	public void SetDefaultPalette(ScanState4[] value)
	{
		this.defaultPalette = value;
	}

	public bool GetHasPalette()
	{
		return this.hasPalette;
	}

	public void SetHasPalette(bool value)
	{
		this.hasPalette = value;
	}

	private uint imageWidth;

	private uint imageHeight;

	private ScanState4[] palette;

	private ScanState4[] defaultPalette;

	private bool hasPalette;
}
