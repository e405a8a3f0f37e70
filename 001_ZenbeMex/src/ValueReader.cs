/// <summary>
/// Reads a fill from a brush record. ReadHeader must run first: it reads a color when flag bit 0 is
/// set and a brush index otherwise. ReadValue then returns a new solid brush, or the table brush at
/// that index.
/// </summary>
internal sealed class ValueReader
{
	private readonly BrushRecordSource source;
	private int brushIndex;
	private ColorValue color;
	private bool isSolid;
	private readonly BrushTable brushes;
	private readonly RenderContext3 reader;
	private readonly FlagReader flagReader;

	public ValueReader(BrushRecordSource source)
	{
		this.source = source;
		flagReader = this.source.GetFlagReader();
		reader = this.source.GetReader();
		brushes = this.source.GetBrushTable();
	}

	public Brush ReadValue()
	{
		if (isSolid)
		{
			return new SolidBrush(color);
		}
		return brushes.GetBrush(brushIndex);
	}

	public void ReadHeader()
	{
		isSolid = flagReader.GetFlags().IsSet(0);
		if (isSolid)
		{
			color = reader.ReadColor();
			return;
		}
		brushIndex = reader.ReadInt32();
	}
}
