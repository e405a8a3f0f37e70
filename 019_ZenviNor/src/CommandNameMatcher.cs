/*
 * Keeps a table from each MessageType to the UTF-8 bytes of a command name read from resource
 * strings, and answers byte-level queries against that table. The override hands extraction to
 * StreamTokenParser.ReadToken and passes this matcher along. TryMatchPrefix checks whether a
 * partial token could still become a name. MatchCommand resolves a complete token to its
 * MessageType, and CreateCommandRecord wraps the result.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class CommandNameMatcher : ExtractorBase
{
	private readonly Dictionary<MessageType, byte[]> commandNames = new Dictionary<MessageType, byte[]>();

	/// <summary>
	/// The table is filled once, here. Dictionary.Add throws ArgumentException on a repeated key,
	/// so each MessageType can appear only once.
	/// </summary>
	public CommandNameMatcher()
	{
		commandNames.Add(MessageType.Comment, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923455735)));
		commandNames.Add(MessageType.Default, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923363130)));
		commandNames.Add(MessageType.Dinquire, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923455717)));
		commandNames.Add(MessageType.Echo, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459348)));
		commandNames.Add(MessageType.Enter, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459343)));
		commandNames.Add(MessageType.Eoj, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459387)));
		commandNames.Add(MessageType.Fsappend, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459381)));
		commandNames.Add(MessageType.Fsdelete, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459364)));
		commandNames.Add(MessageType.Fsdirlist, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459411)));
		commandNames.Add(MessageType.Fsdownload, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459395)));
		commandNames.Add(MessageType.Fsinit, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459444)));
		commandNames.Add(MessageType.FileMakeDirectory, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459425)));
		commandNames.Add(MessageType.Fsquery, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459487)));
		commandNames.Add(MessageType.Job, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459469)));
		commandNames.Add(MessageType.Set, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459463)));
		commandNames.Add(MessageType.Initialize, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459505)));
		commandNames.Add(MessageType.Reset, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459490)));
		commandNames.Add(MessageType.Inqure, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459550)));
		commandNames.Add(MessageType.Info, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459531)));
		commandNames.Add(MessageType.Ustatus, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459526)));
		commandNames.Add(MessageType.Ustatsoff, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459572)));
		commandNames.Add(MessageType.ReadyMessage, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459556)));
		commandNames.Add(MessageType.OperatorMessage, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459089)));
		commandNames.Add(MessageType.StatusMessage, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459085)));
		commandNames.Add(MessageType.Fsupload, Encoding.UTF8.GetBytes(ResourceStrings2.GetString(-923459129)));
	}

	/// <summary>
	/// Any source that is not a StreamTokenParser yields false with a null chunk.
	/// </summary>
	public override bool __n30739c64ffaf20fea1bebacd(IHasFlag source, out DataChunk3 chunk)
	{
		StreamTokenParser parser = source as StreamTokenParser;
		if (parser == null)
		{
			chunk = null;
			return false;
		}
		return parser.ReadToken(this, out chunk);
	}

	/// <summary>
	/// Returns true as soon as one table entry starts with all of bytes. isExact then records
	/// whether that entry has the same length. For example, against a three-byte name, its first
	/// two bytes give true with isExact false, and all three give isExact true. Only the first
	/// matching entry in dictionary enumeration order is checked for exactness. An empty array
	/// matches whatever entry is enumerated first.
	/// </summary>
	internal bool TryMatchPrefix(byte[] bytes, out bool isExact)
	{
		isExact = false;
		bool matches = default(bool);
		foreach (KeyValuePair<MessageType, byte[]> item in commandNames)
		{
			// An input longer than this name cannot be its prefix, and skipping it also keeps the
			// index loop below within item.Value.
			if (bytes.Length > item.Value.Length)
			{
				continue;
			}
			matches = true;
			for (int index = 0; index < bytes.Length; index++)
			{
				if (bytes[index] != item.Value[index])
				{
					matches = false;
					break;
				}
			}
			if (!matches)
			{
				continue;
			}
			isExact = bytes.Length == item.Value.Length;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs both equal length and identical bytes. A prefix or a longer input falls through to
	/// Undefined.
	/// </summary>
	internal MessageType MatchCommand(byte[] bytes)
	{
		bool matches = default(bool);
		foreach (KeyValuePair<MessageType, byte[]> item in commandNames)
		{
			if (bytes.Length != item.Value.Length)
			{
				continue;
			}
			matches = true;
			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] != item.Value[i])
				{
					matches = false;
					break;
				}
			}
			if (matches)
			{
				return item.Key;
			}
		}
		return MessageType.Undefined;
	}

	/// <summary>
	/// Pairs the stream position and raw bytes with the matched type in a PayloadRecord.
	/// </summary>
	internal DataChunk3 CreateCommandRecord(long position, byte[] bytes, MessageType type)
	{
		return new PayloadRecord(position, bytes, type);
	}
}
