/// <summary>
/// Reads and writes a raster image definition through its base class. ReadBody clears the buffer
/// first, and Process writes into a new buffer that it commits at the end. Process writes the
/// xdata, placeholder zeros and false flags, the two image sizes, the file name and the resolution
/// units as one byte. Text uses plain strings, ReadTail seeks to the owner handle first, and
/// WriteFields resets the handle base first.
/// </summary>
internal class RasterImageDefinition2 : RasterImageDefinition
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		reader.WriteXData(GetRasterImage().XdataContainer);
		reader.WriteInteger(0);
		GetHelpWriter().__n235b4e91d08112807962a08f(false);
		reader.WriteInteger(0);
		reader.WriteReal(GetRasterImage().ImageSizeU);
		reader.WriteReal(GetRasterImage().ImageSizeV);
		WriteText(GetRasterImage().FileName);
		reader.WriteFlag(false);
		reader.WriteByte((byte)GetRasterImage().ResolutionUnits);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string text)
	{
		WriteString(text);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
