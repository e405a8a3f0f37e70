/// <summary>
/// Holds a load format, a file format type and an enabled flag. The constructor sets all three
/// through private setters, so the values are fixed after construction and are read back through
/// the accessor methods.
/// </summary>
internal sealed class LoadOptions3
{
	private Aspose.Cells.LoadFormat loadFormat;

	private Aspose.Cells.FileFormatType fileFormat;

	private bool isEnabled;

	public LoadOptions3(Aspose.Cells.LoadFormat loadFormat, Aspose.Cells.FileFormatType fileFormat, bool isEnabled)
	{
		SetLoadFormat(loadFormat);
		SetFileFormat(fileFormat);
		SetIsEnabled(isEnabled);
	}

	public Aspose.Cells.LoadFormat LoadFormat()
	{
		return loadFormat;
	}

	private void SetLoadFormat(Aspose.Cells.LoadFormat value)
	{
		loadFormat = value;
	}

	public Aspose.Cells.FileFormatType FileFormat()
	{
		return fileFormat;
	}

	private void SetFileFormat(Aspose.Cells.FileFormatType value)
	{
		fileFormat = value;
	}

	public bool IsEnabled()
	{
		return isEnabled;
	}

	private void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}
}
