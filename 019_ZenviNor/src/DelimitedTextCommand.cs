/*
 * Reads bytes from the stream up to and including a ';' and prefixes them with the title option's
 * name, then passes the text to the handle's text processor. On success the next byte is read and
 * wrapped in a CharacterCommand as the handle's output. A missing terminator or a null option
 * yields a FailureResponse instead.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class DelimitedTextCommand : CodecBase3
{
	private TitleOption titleOption;

	internal DelimitedTextCommand(RenderJob job, TitleOption option)
		: base(job)
	{
		titleOption = option;
	}

	[SpecialName]
	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(BufferedStream stream)
	{
		StringBuilder text = new StringBuilder(titleOption?.GetName());
		int value = stream.ReadByte();
		bool terminated = false;
		while (value != -1)
		{
			text.Append((char)value);
			// 59 is ';' in ASCII, and it is appended before the loop stops, so the text ends with
			// it.
			if (value == 59)
			{
				terminated = true;
				break;
			}
			value = stream.ReadByte();
		}
		if (!terminated)
		{
			GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
		}
		else if (titleOption == null)
		{
			GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
		}
		else
		{
			GetHandle().styleWriter.GetTextProcessor().Process(titleOption, text.ToString(), stream);
			value = stream.ReadByte();
			GetHandle().SetOutput(new CharacterCommand(GetHandle(), value));
		}
	}
}
