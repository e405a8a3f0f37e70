/// <summary>
/// Holds a section read from a PSD binary stream. The section is a 32-bit length, a skipped 16-bit
/// field, a 16-bit count, then that many 32-bit values, each wrapped in a PackedHeader. SetPosition
/// overwrites the stored length.
/// </summary>
internal sealed class ChannelInfoSection : IPositionSetter
{
	private PackedHeader[] channelInfos;

	private int sectionLength;

	internal ChannelInfoSection()
	{
	}

	internal void Read(PsdBinaryReader reader)
	{
		this.sectionLength = reader.ReadInt32();
		reader.ReadInt16();
		int count = (int)reader.ReadInt16();
		this.channelInfos = new PackedHeader[count];
		for (int i = 0; i < count; i++)
		{
			this.channelInfos[i] = new PackedHeader(reader.ReadInt32());
		}
	}

	public int SectionLength()
	{
		return this.sectionLength;
	}

	public void SetPosition(int value)
	{
		this.sectionLength = value;
	}

	ely IPositionSetter.nxw()
	{
		return ely.nav;
	}

	internal PackedHeader[] GetChannelInfos()
	{
		return this.channelInfos;
	}
}
