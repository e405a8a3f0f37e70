/// <summary>
/// Writes each character index as two bytes, high byte first, after mapping it through the char
/// map's bvbn, so 0x0102 becomes 1 then 2. Begin, end and version delegate to fixed surface or
/// writer calls.
/// </summary>
internal sealed class IndexWriter : ckj
{
	private readonly CharMapBase charMap;

	public IndexWriter(CharMapBase charMap)
	{
		this.charMap = charMap;
	}

	public override void WriteVersion(ElementWriter2 writer)
	{
		writer.ayfz("colbreak row=\"", "\" first=\"1\" last=\"0\" />");
	}

	public override void WriteBegin(DrawingSurface surface)
	{
		surface.ayfq();
	}

	public override void WriteEnd(DrawingSurface surface)
	{
		surface.ayfr();
	}

	public override void WriteIndex(int character, int position, DrawingSurface surface)
	{
		int num = charMap.bvbn(character);
		surface.dzkg((byte)(num >> 8));
		surface.dzkg((byte)num);
	}
}
