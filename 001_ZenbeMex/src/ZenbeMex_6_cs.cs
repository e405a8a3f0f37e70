/*
 * Groups independent helpers with no shared state: a stream over a ByteQueue, a tracker that
 * reports memory use above a baseline in megabytes and counts 20 MB blocks, a document node
 * carrying a ChangeKind with a shallow copy, a base class allowing one active path session at a
 * time, a glyph writer that packages a font's cached glyphs as binary, text or a byte listing 36
 * per line, and a two-way table between bibliography source types and names.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class ByteQueueStream : ByteStreamBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ByteQueue queue;

	public ByteQueueStream()
	{
		queue = new ByteQueue();
	}

	public void Enqueue(byte[] data)
	{
		queue.cufk(data, 0, data.Length);
	}

	public void EnqueueRange(byte[] data, int offset, int count)
	{
		queue.cufk(data, offset, count);
	}

	/// <summary>
	/// Copies at most buffer.Length bytes, capped by queue.cufj(), starting at index 0, and returns
	/// that count; an empty array yields 0.
	/// </summary>
	public int Dequeue(byte[] buffer)
	{
		int count = Math.Min(queue.cufj(), buffer.Length);
		queue.cufk(buffer, 0, count, 0);
		return count;
	}

	/// <summary>
	/// Arguments pass Guard.CheckBuffer before the queue is touched; when queue.cufj() is 0 this
	/// returns 0, which Stream callers take as end of data.
	/// </summary>
	public override int Read(byte[] buffer, int offset, int count)
	{
		Guard.CheckBuffer(buffer, offset, count);
		int read = Math.Min(queue.cufj(), count);
		queue.cufj(buffer, offset, read, 0);
		return read;
	}

	public override int ReadByte()
	{
		// -1 is the Stream.ReadByte signal for nothing left.
		if (queue.cufj() == 0)
		{
			return -1;
		}
		return queue.cufk(1, 0)[0];
	}

	/// <summary>
	/// Skips no more than Available() reports and returns the amount, e.g. Skip(10) with
	/// Available() at 4 returns 4.
	/// </summary>
	public long Skip(long count)
	{
		int skipped = Math.Min((int)count, queue.cufj());
		queue.cufk(skipped);
		return skipped;
	}

	public int Available()
	{
		return queue.cufj();
	}
}
internal sealed class MemoryUsageTracker
{
	private long baselineBytes;

	private long usedBytes;

	internal MemoryUsageTracker()
	{
	}

	internal MemoryUsageTracker(long baseline)
	{
		SetBaseline(baseline);
	}

	internal void SetBaseline(long baseline)
	{
		baselineBytes = baseline;
	}

	/// <summary>
	/// Keeps the difference from the baseline and reports it in megabytes: baseline 10 MB and
	/// current 15 MB record 5.
	/// </summary>
	internal void Report(long current)
	{
		usedBytes = current - baselineBytes;
		PerfCounters.GetInstance().AddDecimal(new decimal((double)usedBytes / 1048576.0));
	}

	/// <summary>
	/// One block plus one per full 20 MB used: 0 to 20 MB give 1, 45 MB gives 3; before any Report
	/// usedBytes is 0, so the result is 1.
	/// </summary>
	internal int GetBlockCount()
	{
		return 1 + (int)((double)usedBytes / 20971520.0);
	}
}
internal sealed class CopyableNode : DocumentNode2, IFlagged
{
	private readonly ChangeKind kind;

	internal CopyableNode(ChangeKind kind)
		: this(kind, string.Empty, DateTime.MinValue)
	{
	}

	internal CopyableNode(ChangeKind kind, string name, DateTime dateTime)
		: base(name, dateTime)
	{
		this.kind = kind;
	}

	/// <summary>
	/// MemberwiseClone copies fields only, so reference-type fields end up shared between original
	/// and copy.
	/// </summary>
	internal CopyableNode ShallowCopy()
	{
		return (CopyableNode)MemberwiseClone();
	}

	internal ChangeKind GetSource()
	{
		return kind;
	}

	[SpecialName]
	public bool IsFixedSize()
	{
		return false;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	IFlagged IFlagged.Clone()
	{
		return ShallowCopy();
	}
}
/// <summary>
/// A session is active while currentPath is non-null; Begin opens one, Refresh replays OnStarted
/// with the stored values, Apply runs OnEnded but keeps the session, and End runs OnEnded then
/// clears it.
/// </summary>
internal abstract class ScopedState
{
	private string currentPath;

	private string currentArgument1;

	private string currentArgument2;

	private bool currentOption;

	protected ScopedState()
	{
	}

	internal bool Begin(string path, bool check, bool option)
	{
		return Begin(new PathName(path), string.Empty, string.Empty, check, option);
	}

	/// <summary>
	/// Returns false without side effects when a session is already active, when
	/// StringHelper.IsValid rejects pathName.azkq(false), or when CanStart declines.
	/// </summary>
	internal bool Begin(PathName pathName, string argument1, string argument2, bool check, bool option)
	{
		if (IsActive() || !StringHelper.IsValid(pathName.azkq(false)))
		{
			return false;
		}
		if (!CanStart(pathName.azkq(false), check))
		{
			return false;
		}
		// The stored path is the resolved one, and all values are stored before OnStarted so
		// Refresh can repeat the same call.
		currentPath = ResolvePath(pathName);
		currentArgument1 = argument1;
		currentArgument2 = argument2;
		currentOption = option;
		OnStarted(currentPath, currentArgument1, currentArgument2, currentOption);
		return true;
	}

	internal void Refresh()
	{
		if (IsActive())
		{
			OnStarted(currentPath, currentArgument1, currentArgument2, currentOption);
		}
	}

	internal void Apply()
	{
		if (IsActive())
		{
			OnEnded();
		}
	}

	internal void End()
	{
		if (IsActive())
		{
			OnEnded();
			// Clearing currentPath makes IsActive false; currentOption stays until the next Begin
			// overwrites it.
			currentPath = null;
			currentArgument1 = null;
			currentArgument2 = null;
		}
	}

	private string ResolvePath(PathName pathName)
	{
		return Resolve(pathName).azkq(true);
	}

	internal bool IsActive()
	{
		return currentPath != null;
	}

	protected abstract void OnStarted(string path, string argument1, string argument2, bool option);

	protected abstract void OnEnded();

	protected abstract bool CanStart(string path, bool check);

	protected abstract PathName Resolve(PathName pathName);
}
internal sealed class MhtmlWriter : GlyphMapperBase
{
	private readonly bool compact;

	public MhtmlWriter(FontMatch fontMatch, bool compact)
		: base(fontMatch)
	{
		MapFallbackGlyph();
		this.compact = compact;
	}

	/// <summary>
	/// WriteTo and ReadFrom build the same glyph package and differ only in the archive writer
	/// passed in.
	/// </summary>
	public override void WriteTo(Stream stream)
	{
		WritePackage(stream, new BinaryEntryWriter());
	}

	public override void ReadFrom(Stream stream)
	{
		WritePackage(stream, new TextEntryWriter());
	}

	/// <summary>
	/// Writes a header line, a line with Font().adcm() minus a StringTable2 substring and the
	/// package length, another line, the package bytes 36 per line, and a closing line.
	/// </summary>
	public override void ReadGlyphData(Stream stream)
	{
		string text = Font().adcm().Replace(StringTable2.Lookup(-2076895500), string.Empty);
		StreamWriter streamWriter = new StreamWriter(stream);
		streamWriter.WriteLine(StringTable2.Lookup(-2076915627));
		// The package is built in memory first so its length is known before the line that reports
		// it.
		MemoryStream memoryStream = new MemoryStream();
		byte[] array;
		try
		{
			StreamWriter streamWriter2 = new StreamWriter(memoryStream);
			streamWriter2.WriteLine(StringTable2.Lookup(-2076915610));
			// Flushing puts the leading line into memoryStream ahead of the package bytes WriteTo
			// appends.
			streamWriter2.Flush();
			WriteTo(memoryStream);
			array = memoryStream.ToArray();
		}
		finally
		{
			// ToArray has already copied the bytes, so array stays usable after Dispose.
			memoryStream.Dispose();
		}
		streamWriter.WriteLine(StringTable2.Lookup(-2076915562), text, array.Length);
		streamWriter.WriteLine(StringTable2.Lookup(-2076915577));
		streamWriter.WriteLine(ToHex(array));
		streamWriter.WriteLine(StringTable2.Lookup(-2076874239));
		// streamWriter is flushed but not disposed, leaving the caller's stream open.
		streamWriter.Flush();
	}

	private static string ToHex(byte[] data)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < data.Length; i++)
		{
			// A line break comes before every 36th byte after the first, so 80 bytes give lines of
			// 36, 36 and 8.
			if (i > 0 && i % 36 == 0)
			{
				stringBuilder.AppendLine();
			}
			stringBuilder.AppendFormat(StringTable2.Lookup(-2076915499), data[i]);
		}
		return stringBuilder.ToString();
	}

	private void WritePackage(Stream stream, IBinaryArchive archive)
	{
		// Each GlyphCache().afnv(i) value is stored under its own value, so a repeated glyph
		// writes the same entry again.
		IndexedList2<int> glyphs = new IndexedList2<int>();
		for (int i = 0; i < GlyphCache().afoc(); i++)
		{
			int glyph = GlyphCache().afnv(i);
			glyphs[glyph] = glyph;
		}
		ArchiveWriter.WriteConditionalPackage(Font(), glyphs, stream, compact, archive);
	}

	protected override int GetGlyphIndex(int glyph)
	{
		return glyph;
	}

	[SpecialName]
	public override bool IsLoaded()
	{
		return false;
	}
}
internal static class SourceTypeMap
{
	private static readonly NameCodeTable table;

	/// <summary>
	/// ToName and FromName convert through int, so each code here is matched to SourceType by
	/// numeric value.
	/// </summary>
	static SourceTypeMap()
	{
		table = new NameCodeTable();
		table.Add(StringTable2.Lookup(-2076781772), 0);
		table.Add(StringTable2.Lookup(-2076910819), 1);
		table.Add(StringTable2.Lookup(-2076781743), 2);
		table.Add(StringTable2.Lookup(-2076781753), 3);
		table.Add(StringTable2.Lookup(-2076781718), 4);
		table.Add(StringTable2.Lookup(-2076781674), 5);
		table.Add(StringTable2.Lookup(-2076781695), 6);
		table.Add(StringTable2.Lookup(-2076781644), 7);
		table.Add(StringTable2.Lookup(-2076781606), 8);
		table.Add(StringTable2.Lookup(-2076781616), 9);
		table.Add(StringTable2.Lookup(-2076781583), 10);
		table.Add(StringTable2.Lookup(-2076781594), 11);
		table.Add(StringTable2.Lookup(-2076782061), 12);
		table.Add(StringTable2.Lookup(-2076782077), 13);
		table.Add(StringTable2.Lookup(-2076782018), 14);
		table.Add(StringTable2.Lookup(-2076782041), 15);
		table.Add(StringTable2.Lookup(-2076781988), 16);
	}

	internal static string ToName(ZenbeMex.Bibliography.SourceType sourceType)
	{
		// A value missing from the table gets GetNameOrMissing's fallback result.
		return table.GetNameOrMissing((int)sourceType);
	}

	internal static ZenbeMex.Bibliography.SourceType FromName(string name)
	{
		// An unknown name maps to code 16, the last entry added.
		return (ZenbeMex.Bibliography.SourceType)table.GetCodeOr(name, 16);
	}
}
