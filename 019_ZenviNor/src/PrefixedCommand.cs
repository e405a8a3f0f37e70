/*
 * Reads one character after a stored prefix and hands parsing over to the next reader. A letter is
 * appended to the prefix and looked up, in upper case, in the code table. A match starts a
 * StreamElementWriter; one special combined key starts another PrefixedCommand with the longer
 * prefix; anything else goes to ControlCodeParser as raw bytes. For a non-letter, the prefix alone
 * is looked up and the character is un-read on a match, or else passed to CharacterCommand.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class PrefixedCommand : CodecBase3
{
	private string prefix;

	/// <summary>
	/// Initializes a new instance of the <see cref="PrefixedCommand"/> class.
	/// </summary>
	/// <param name="job">The job.</param>
	/// <param name="valueTag">The value tag.</param>
	internal PrefixedCommand(RenderJob job, string valueTag)
		: base(job)
	{
		this.prefix = valueTag;
	}

	/// <summary>
	/// Always false.
	/// </summary>
	internal override bool TryRead()
	{
		return false;
	}

	public override void Serialize(BufferedStream stream)
	{
		// At end of stream ReadByte returns -1; cast to char that is not a letter, so the
		// non-letter branch handles it.
		int c = stream.ReadByte();

		if (char.IsLetter((char)c))
		{
			System.Text.StringBuilder sbt = new System.Text.StringBuilder();
			sbt.Append(prefix);
			sbt.Append((char)c);

			IBinaryRecord name = GetHandle().styleWriter.GetCodeTable().FindCode(sbt.ToString().ToUpper());
			if (name != null)
			{
				GetHandle().SetOutput(new StreamElementWriter(GetHandle(), name));
				return;
			}
			else if (sbt.ToString().ToUpper().Equals(ResourceStrings2.GetString(-922789168), System.StringComparison.InvariantCulture))
			{
				// The longer prefix becomes the new command's prefix, so the next character
				// extends it again.
				GetHandle().SetOutput(new PrefixedCommand(GetHandle(), sbt.ToString()));
				return;
			}

			// The prefix is encoded as ASCII and the consumed byte appended, so the control parser
			// sees the full sequence.
			List<byte> bytes = new List<byte>(System.Text.Encoding.ASCII.GetBytes(prefix));
			bytes.Add((byte)c);

			GetHandle().SetOutput(new ControlCodeParser(GetHandle(), bytes.ToArray()));

			return;
		}

		System.Text.StringBuilder sbp = new System.Text.StringBuilder();
		sbp.Append(prefix);

		IBinaryRecord model = GetHandle().styleWriter.GetCodeTable().FindCode(sbp.ToString().ToUpper());

		if (model != null)
		{
			GetHandle().SetOutput(new StreamElementWriter(GetHandle(), model));

			// Steps back one byte so that the writer reads the non-letter character that ended the
			// prefix.
			stream.Seek(-1, SeekOrigin.Current);
			return;
		}

		// With no code for the prefix, the consumed character goes to CharacterCommand and the
		// prefix is not passed on.
		GetHandle().SetOutput(new CharacterCommand(GetHandle(), c));
	}
}
