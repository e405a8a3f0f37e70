/*
 * Reads one line from the stream, starting from a prefix, then picks the next output step for the
 * handle. A line that ends without a line break, or has a carriage return not followed by a line
 * feed, leads to a FailureResponse. After a complete line, the named header record is looked up
 * and may be updated.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class ResponseLineReader : CodecBase3
{
	private string headerName;

	private string prefix;

	internal ResponseLineReader(RenderJob job, string headerName, string prefix)
		: base(job)
	{
		this.headerName = headerName;
		this.prefix = prefix;
	}

	[SpecialName]
	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(BufferedStream stream)
	{
		StringBuilder line = new StringBuilder(prefix);
		int num = stream.ReadByte();
		bool flag = false;
		for (; num != -1; num = stream.ReadByte())
		{
			// Every byte read is appended, including the terminating line feed of a bare line feed
			// ending, but not the line feed after a carriage return.
			line.Append((char)num);
			if (num == '\r')
			{
				num = stream.ReadByte();
				if (num == '\n')
				{
					flag = true;
					break;
				}
				GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
				return;
			}
			if (num == '\n')
			{
				flag = true;
				break;
			}
		}
		if (flag)
		{
			char[] array = new char[2] { ' ', '\t' };
			// Spaces and tabs around the header name are trimmed before the lookup.
			IBinaryRecord record = GetHandle().textWriter.FindRecord(headerName.Trim(array));
			if (record != null)
			{
				GetHandle().textWriter.IndexOf(record, line.ToString(), stream);
				TemplateValue item = record as TemplateValue;
				if (item != null)
				{
					// A StreamDecoder match returns at once and skips the byte check below.
					if (item.GetReplacementText() == ResourceStrings2.GetString(-923455998))
					{
						BandTag bandTag = new BandTag();
						bandTag.IndexOf(ResourceStrings2.GetString(-922792735));
						GetHandle().RegisterListener(bandTag);
					}
					else if (item.GetReplacementText() == ResourceStrings2.GetString(-922793420))
					{
						GetHandle().SetOutput(new StreamDecoder(GetHandle()));
						return;
					}
				}
			}
			num = stream.ReadByte();
			// A byte of 3 means the next byte is read and passed to MetadataSection. Any other
			// value, end of stream included, goes to CharacterCommand.
			if (num == 3)
			{
				num = stream.ReadByte();
				GetHandle().SetOutput(new MetadataSection(GetHandle(), num));
				return;
			}
			GetHandle().SetOutput(new CharacterCommand(GetHandle(), num));
			return;
		}
		GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
	}
}
