/*
 * Reads bytes up to and including byte 59, a semicolon, after the tag's name, then passes the text
 * and the stream to the parser. If the stream ends first or no tag is set, the output becomes a
 * failure response. Otherwise the next byte goes to a CharacterCommand as the output.
 */
using System.IO;
using System.Text;

internal sealed class SemicolonCommand : CodecBase3
{
	private TiffPrefixTag m_options;

	internal SemicolonCommand(RenderJob job, TiffPrefixTag tag)
		: base(job)
	{
		m_options = tag;
	}

	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(BufferedStream stream)
	{
		StringBuilder stringBuilder = new StringBuilder(m_options?.GetName());
		int num = stream.ReadByte();
		bool flag = false;
		while (num != -1)
		{
			stringBuilder.Append((char)num);
			if (num == 59)
			{
				flag = true;
				break;
			}
			num = stream.ReadByte();
		}
		if (!flag)
		{
			GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
			return;
		}
		if (m_options == null)
		{
			GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
			return;
		}
		GetHandle().styleWriter.GetParser().IndexOf(m_options, stringBuilder.ToString(), stream);
		num = stream.ReadByte();
		GetHandle().SetOutput(new CharacterCommand(GetHandle(), num));
	}
}
