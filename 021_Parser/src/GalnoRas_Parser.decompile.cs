/*
 * Collects several parser helpers that share no state with each other. A presentation detector
 * maps the load format reported by Aspose.Slides to a FileType, and treats a password failure as
 * an encrypted file. A hasher computes SHA-1 over a whole byte array in 64-byte blocks. A tar
 * container lists non-directory entries and opens them by upper-cased path. A lazy enumerator
 * walks an optional page range and turns text matches into SearchResult objects, and RangeSettings
 * holds a start and end pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using Aspose.Zip;
using FileInfo = GalnoRas.Parser.Options.FileInfo;

/// <summary>
/// Detects presentation formats in three ways: by name and by extension through the inherited
/// tables, and by content through the load format Aspose.Slides reports.
/// </summary>
internal sealed class PresentationDetector : FileSignatureDetector
{
	/// <summary>
	/// Filled once in the constructor. GetFileInfo uses it to translate a detected load format, and
	/// any format missing from it is reported as unknown.
	/// </summary>
	private readonly Dictionary<Aspose.Slides.LoadFormat, FileType> fileTypesByLoadFormat = new Dictionary<Aspose.Slides.LoadFormat, FileType>();

	public PresentationDetector()
	{
		FileTypesByName[ResourceStrings.GetString(844078361)] = FileType.PPT;
		FileTypesByName[ResourceStrings.GetString(844078373)] = FileType.PPTX;
		FileTypesByName[ResourceStrings.GetString(844078485)] = FileType.PPTM;
		FileTypesByName[ResourceStrings.GetString(844078164)] = FileType.POTX;
		FileTypesByName[ResourceStrings.GetString(844078104)] = FileType.POTM;
		FileTypesByName[ResourceStrings.GetString(844078127)] = FileType.PPS;
		FileTypesByName[ResourceStrings.GetString(844078333)] = FileType.PPSX;
		FileTypesByName[ResourceStrings.GetString(844078240)] = FileType.PPSM;
		FileTypesByName[ResourceStrings.GetString(844071782)] = FileType.ODP;
		FileTypesByExtension[ResourceStrings.GetString(844071740)] = FileType.PPT;
		FileTypesByExtension[ResourceStrings.GetString(844071713)] = FileType.POT;
		FileTypesByExtension[ResourceStrings.GetString(844071722)] = FileType.PPTX;
		FileTypesByExtension[ResourceStrings.GetString(844071902)] = FileType.PPTM;
		FileTypesByExtension[ResourceStrings.GetString(844071874)] = FileType.POTX;
		FileTypesByExtension[ResourceStrings.GetString(844071926)] = FileType.POTM;
		FileTypesByExtension[ResourceStrings.GetString(844071930)] = FileType.PPS;
		FileTypesByExtension[ResourceStrings.GetString(844071919)] = FileType.PPSX;
		FileTypesByExtension[ResourceStrings.GetString(844071827)] = FileType.PPSM;
		FileTypesByExtension[ResourceStrings.GetString(844071815)] = FileType.ODP;
		FileTypesByExtension[ResourceStrings.GetString(844071816)] = FileType.OTP;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)1] = FileType.PPT;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)3] = FileType.PPTX;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)7] = FileType.PPTM;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)6] = FileType.POTX;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)9] = FileType.POTM;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)2] = FileType.PPS;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)4] = FileType.PPSX;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)8] = FileType.PPSM;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)5] = FileType.ODP;
		fileTypesByLoadFormat[(Aspose.Slides.LoadFormat)10] = FileType.OTP;
	}

	/// <summary>
	/// Reads only the presentation header info through PresentationLoader. The resulting FileInfo
	/// always carries the full stream length as its size.
	/// </summary>
	public override FileInfo GetFileInfo(Stream stream, LoadOptions loadOptions)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844071869));
		}
		Aspose.Slides.IPresentationInfo presentationInfo = null;
		try
		{
			// A wrong or missing password surfaces here as InvalidPasswordException. It is turned
			// into a FileInfo with no type that is flagged as encrypted, instead of propagating.
			presentationInfo = PresentationLoader.ReadPresentationInfo(stream, loadOptions);
		}
		catch (GalnoRas.Parser.Exceptions.InvalidPasswordException)
		{
			return new FileInfo(null, stream.Length, true);
		}
		if (!fileTypesByLoadFormat.ContainsKey(presentationInfo.LoadFormat))
		{
			return FileSignatureDetector.UnknownFileInfo;
		}
		return new FileInfo(fileTypesByLoadFormat[presentationInfo.LoadFormat], stream.Length, presentationInfo.IsEncrypted);
	}
}
/// <summary>
/// Keeps chaining state, a partial-block buffer and a byte count between Update, Finish and
/// Initialize. It is reset after every hash, so one instance can hash arrays one after another but
/// cannot be shared by concurrent callers.
/// </summary>
internal sealed class Sha1Hasher
{
	private uint[] state = new uint[5];

	private long processedLength;

	private byte[] buffer = new byte[64];

	private int bufferLength;

	private uint[] words = new uint[80];

	private byte[] hashValue;

	public Sha1Hasher()
	{
		Initialize();
	}

	public byte[] ComputeHash(byte[] data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844100741));
		}
		// The whole input goes through Update, then Finish pads the tail and reads out the digest.
		// Initialize then clears the state for the next call.
		Update(data, 0, data.Length);
		hashValue = Finish();
		Initialize();
		return hashValue;
	}

	/// <summary>
	/// Completes any buffered partial block first, then processes whole 64-byte blocks directly
	/// from data and stores the remainder. Example: with 10 bytes buffered and count 100, 54 bytes
	/// fill the buffer, one block from data is processed, and 46 bytes stay buffered.
	/// </summary>
	private void Update(byte[] data, int offset, int count)
	{
		int copied;
		if (bufferLength != 0)
		{
			if (count < 64 - bufferLength)
			{
				Array.Copy(data, offset, buffer, bufferLength, count);
				bufferLength += count;
				return;
			}
			copied = 64 - bufferLength;
			Array.Copy(data, offset, buffer, bufferLength, copied);
			ProcessBlock(buffer, 0);
			bufferLength = 0;
			offset += copied;
			count -= copied;
		}
		copied = 0;
		for (; copied < count - count % 64; copied += 64)
		{
			ProcessBlock(data, offset + copied);
		}
		if (count % 64 != 0)
		{
			Array.Copy(data, count - count % 64 + offset, buffer, 0, count % 64);
			bufferLength = count % 64;
		}
	}

	/// <summary>
	/// Writes each of the five state words as 4 big-endian bytes, giving the 20-byte digest.
	/// </summary>
	private byte[] Finish()
	{
		byte[] result = new byte[20];
		ProcessFinalBlock(buffer, 0, bufferLength);
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				result[i * 4 + j] = (byte)(state[i] >> 8 * (3 - j));
			}
		}
		return result;
	}

	/// <summary>
	/// Loads the five SHA-1 starting chaining values and clears the counters. Every hash must begin
	/// from here.
	/// </summary>
	private void Initialize()
	{
		processedLength = 0L;
		bufferLength = 0;
		state[0] = 1732584193u;
		state[1] = 4023233417u;
		state[2] = 2562383102u;
		state[3] = 271733878u;
		state[4] = 3285377520u;
	}

	/// <summary>
	/// Expands the 16 big-endian input words to 80 words, then runs 80 rounds whose mixing function
	/// and constant change every 20 rounds. The round results are added into state modulo 2^32.
	/// </summary>
	private void ProcessBlock(byte[] data, int offset)
	{
		// Counts bytes in whole blocks only. The final partial block is added separately in
		// ProcessFinalBlock.
		processedLength += 64L;
		for (int i = 0; i < 16; i++)
		{
			int index = offset + 4 * i;
			words[i] = (uint)((data[index] << 24) | (data[index + 1] << 16) | (data[index + 2] << 8) | data[index + 3]);
		}
		for (int i = 16; i < 80; i++)
		{
			uint word = words[i - 3] ^ words[i - 8] ^ words[i - 14] ^ words[i - 16];
			words[i] = (word << 1) | (word >> 31);
		}
		uint a = state[0];
		uint b = state[1];
		uint c = state[2];
		uint d = state[3];
		uint e = state[4];
		for (int i = 0; i < 80; i++)
		{
			uint f;
			uint k;
			if (i < 20)
			{
				f = (c ^ d) & b ^ d;
				k = 1518500249u;
			}
			else if (i < 40)
			{
				f = b ^ c ^ d;
				k = 1859775393u;
			}
			else if (i < 60)
			{
				f = (b & c) | (b & d) | (c & d);
				k = 2400959708u;
			}
			else
			{
				f = b ^ c ^ d;
				k = 3395469782u;
			}
			uint temp = ((a << 5) | (a >> 27)) + f + e + k + words[i];
			e = d;
			d = c;
			c = (b << 30) | (b >> 2);
			b = a;
			a = temp;
		}
		state[0] += a;
		state[1] += b;
		state[2] += c;
		state[3] += d;
		state[4] += e;
	}

	/// <summary>
	/// Pads so that the message plus the 0x80 marker plus an 8-byte bit length fills 64 or 128
	/// bytes. Example: count 55 gives padding 1 and one 64-byte block. Count 56 gives padding 0,
	/// which becomes 64, and two blocks.
	/// </summary>
	private void ProcessFinalBlock(byte[] data, int offset, int count)
	{
		int padding = 56 - (int)((processedLength + count) % 64);
		if (padding < 1)
		{
			padding += 64;
		}
		byte[] block = new byte[count + padding + 8];
		for (int i = 0; i < count; i++)
		{
			block[i] = data[i + offset];
		}
		block[count] = 128;
		for (int i = count + 1; i < count + padding; i++)
		{
			block[i] = 0;
		}
		// The length is the total message size in bits, so bytes are shifted left by 3. For
		// example, 3 bytes are written as 24.
		WriteBigEndianLength(processedLength + count << 3, block, count + padding);
		ProcessBlock(block, 0);
		// A second block exists only when the padding wrapped past 64 bytes.
		if (count + padding + 8 == 128)
		{
			ProcessBlock(block, 64);
		}
	}

	/// <summary>
	/// Writes value as 8 bytes, most significant first, starting at offset. The caller must leave
	/// room for 8 bytes.
	/// </summary>
	internal void WriteBigEndianLength(long value, byte[] target, int offset)
	{
		target[offset++] = (byte)(value >> 56);
		target[offset++] = (byte)(value >> 48);
		target[offset++] = (byte)(value >> 40);
		target[offset++] = (byte)(value >> 32);
		target[offset++] = (byte)(value >> 24);
		target[offset++] = (byte)(value >> 16);
		target[offset++] = (byte)(value >> 8);
		target[offset] = (byte)value;
	}
}
/// <summary>
/// Exposes the entries of a tar archive as ContainerItem objects. LoadItems builds the path index
/// that OpenItemStream later reads.
/// </summary>
internal sealed class TarContainer : ContainerReader
{
	private Aspose.Zip.Tar.TarArchive archive;

	private readonly Dictionary<string, Aspose.Zip.Tar.TarEntry> entriesByPath;

	public TarContainer(Stream stream, LoadOptions loadOptions, ByteCounter counter)
		: base(counter)
	{
		entriesByPath = new Dictionary<string, Aspose.Zip.Tar.TarEntry>();
		// Rewinds the stream before opening the archive, so the stream must be seekable.
		stream.Position = 0L;
		archive = new Aspose.Zip.Tar.TarArchive(StreamHelpers.NormalizeStream(stream));
		Singleton<Utf8Encoder>.GetInstance().CompareEncoded(archive, true, string.Empty);
	}

	/// <summary>
	/// Opens the stream as an Aspose.Zip archive and checks only the first entry for encryption. An
	/// empty archive or an IOException yields false.
	/// </summary>
	public static bool IsEncryptedArchive(Stream stream)
	{
		try
		{
			using Archive zipArchive = new Archive(StreamHelpers.NormalizeStream(stream));
			return zipArchive.Entries.Count > 0 && zipArchive.Entries[0] is ArchiveEntryEncrypted;
		}
		catch (IOException)
		{
			return false;
		}
	}

	/// <summary>
	/// Disposes the archive once and then nulls it, so a repeated release does nothing.
	/// </summary>
	protected override void Release(bool disposing)
	{
		if (disposing && archive != null)
		{
			((IDisposable)archive).Dispose();
			archive = null;
		}
	}

	/// <summary>
	/// Skips directories. Each file entry is indexed under its upper-cased invariant path; if two
	/// entries share that key, the later one replaces the earlier one in the index but both stay in
	/// the list.
	/// </summary>
	protected override IList<ContainerItem> LoadItems()
	{
		List<ContainerItem> list = new List<ContainerItem>();
		entriesByPath.Clear();
		foreach (Aspose.Zip.Tar.TarEntry item in archive.Entries)
		{
			if (item.IsDirectory)
			{
				continue;
			}
			List<MetadataItem> metadata = new List<MetadataItem>();
			ContainerItem containerItem = new ContainerItem(this, item.Name, Math.Min(long.MaxValue, item.Length), metadata);
			list.Add(containerItem);
			string name = containerItem.FilePath.ToUpperInvariant();
			entriesByPath[name] = item;
		}
		return new ReadOnlyCollection<ContainerItem>(list);
	}

	/// <summary>
	/// The key must match the upper-cased form stored by LoadItems and LoadItems must have run
	/// first, otherwise the lookup throws KeyNotFoundException.
	/// </summary>
	protected override Stream OpenItemStream(string path)
	{
		return entriesByPath[path].Open();
	}
}
/// <summary>
/// Yields search matches one at a time. It reads text for the current page, enumerates matches in
/// it, and moves to the next page when those run out.
/// </summary>
internal sealed class SearchResultEnumerator : IEnumerator<SearchResult>, IDisposable, IEnumerator
{
	/// <summary>
	/// Stores the search arguments so that each GetEnumerator call starts a fresh, independent
	/// enumerator.
	/// </summary>
	public sealed class SearchResultEnumerable : IEnumerable<SearchResult>, IEnumerable
	{
		private readonly IDescriptor descriptor;

		private readonly string searchText;

		private readonly ExtractionOptions2 options;

		public SearchResultEnumerable(IDescriptor descriptor, string searchText, ExtractionOptions2 options)
		{
			this.descriptor = descriptor;
			this.searchText = searchText;
			this.options = options;
		}

		public IEnumerator<SearchResult> GetEnumerator()
		{
			return new SearchResultEnumerator(descriptor, searchText, options);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	private readonly IDescriptor descriptor;

	private readonly string searchText;

	private readonly ExtractionOptions2 options;

	/// <summary>
	/// Non-null only when metadata is requested and pages exist. It is advanced once in the
	/// constructor, so Current is already the first page.
	/// </summary>
	private readonly IntRangeEnumerator pageEnumerator;

	private readonly bool hasPages;

	private string currentText;

	private SearchResult current;

	private IEnumerator<WordSpan> matches;

	public SearchResult Current => current;

	object IEnumerator.Current => Current;

	public SearchResultEnumerator(IDescriptor descriptor, string searchText, ExtractionOptions2 options)
	{
		if (descriptor == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(844074588));
		}
		if (string.IsNullOrEmpty(searchText))
		{
			throw new ArgumentException(ResourceStrings.GetString(844074561));
		}
		matches = null;
		current = null;
		currentText = null;
		this.descriptor = descriptor;
		this.searchText = searchText;
		this.options = options;
		// The value from GetId is treated as the page count, and zero or less means the text is
		// read without a page index.
		int pageCount = this.descriptor.GetId();
		hasPages = pageCount > 0;
		if (this.options.GetIncludeMetadata() && hasPages)
		{
			// A non-negative GetMaxPages value is used as the last page; otherwise the last page
			// is pageCount minus 1. For example, 5 pages with no limit give the range 0 to 4.
			int lastPage = ((this.options.GetMaxPages() >= 0) ? this.options.GetMaxPages() : Math.Max(0, pageCount - 1));
			pageEnumerator = new IntRangeEnumerator(0, lastPage);
			pageEnumerator.MoveNext();
		}
		else
		{
			pageEnumerator = null;
		}
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		Dispose(true);
	}

	/// <summary>
	/// Builds the match enumerator on demand. When it is empty or exhausted, the method advances
	/// the page and calls itself again, so each page with no matches adds one level of recursion.
	/// </summary>
	public bool MoveNext()
	{
		if (matches == null)
		{
			matches = CreateMatchEnumerator();
		}
		if (matches == null || !matches.MoveNext())
		{
			matches = null;
			if (pageEnumerator == null || !pageEnumerator.MoveNext())
			{
				return false;
			}
			return MoveNext();
		}
		// Crop highlights are built only when a range is configured and the match does not already
		// touch the start or end of the text.
		HighlightItem beginCrop = ((options.GetStartRange() == null || matches.Current.Start() == 0) ? null : HighlightBuilder.CreateHighlight(currentText, matches.Current.Start(), false, options.GetStartRange()));
		HighlightItem endCrop = ((options.GetEndRange() == null || matches.Current.End() == currentText.Length) ? null : HighlightBuilder.CreateHighlight(currentText, matches.Current.End(), true, options.GetEndRange()));
		int? pageNumber;
		if (hasPages && options.GetIncludeMetadata())
		{
			pageNumber = pageEnumerator.Current;
		}
		else
		{
			pageNumber = null;
		}
		current = new SearchResult(matches.Current.Start(), currentText.Substring(matches.Current.Start(), matches.Current.Length()), pageNumber, beginCrop, endCrop);
		return true;
	}

	/// <summary>
	/// Clears the matches and the current result so that the next MoveNext reads the text again.
	/// </summary>
	public void Reset()
	{
		matches = null;
		current = null;
	}

	private void Dispose(bool disposing)
	{
		if (disposing && matches != null)
		{
			matches.Dispose();
			matches = null;
		}
	}

	/// <summary>
	/// Loads the current page's text into currentText, which MoveNext later uses for substrings and
	/// crops. Empty text returns null so the caller moves on. GetIncludeTables selects
	/// PatternMatcher instead of MatchEnumerator.
	/// </summary>
	private IEnumerator<WordSpan> CreateMatchEnumerator()
	{
		int? pageIndex;
		if (pageEnumerator != null)
		{
			pageIndex = pageEnumerator.Current;
		}
		else
		{
			pageIndex = null;
		}
		currentText = descriptor.Describe(pageIndex);
		if (string.IsNullOrEmpty(currentText))
		{
			return null;
		}
		if (options != null && options.GetIncludeTables())
		{
			return new PatternMatcher(currentText, searchText, options);
		}
		return new MatchEnumerator(currentText, searchText, options);
	}
}
/// <summary>
/// Holds a mutable start and end pair. No range check or ordering is enforced between them.
/// </summary>
internal sealed class RangeSettings : ByteProvider
{
	private int start;

	private int end;

	public int GetStart()
	{
		return start;
	}

	public void SetStart(int value)
	{
		start = value;
	}

	public int GetEnd()
	{
		return end;
	}

	public void SetEnd(int value)
	{
		end = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte GetKind()
	{
		return 3;
	}
}
