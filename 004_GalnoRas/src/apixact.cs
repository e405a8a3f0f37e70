/*
 * Internal helpers for several features live here, each working on its own. A chart title model
 * splits the title text into word and space runs, each with its own font. A PDF compliance wrapper
 * answers version and PDF/A questions. Stream helpers copy data into memory, a font embedder turns
 * embedded or installed fonts into CSS font faces, and a JPEG writer renders one page at a time. A
 * document mover renames an entry in a search index under a write lock and then rewrites the index
 * files in place.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Cells;
using ZenbeMex.Fonts;
using GalnoRas.Comparison.Cells.Style;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using GalnoRas.Editor.HtmlCss.Resources.Fonts;
using GalnoRas.Editor.Options;
using GalnoRas.Search.Events;
using GalnoRas.Viewer.Drawing;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Watermarks.Results;

/// <summary>
/// Lets an ErrorCode travel through code that only expects an IOException; GetWrapped hands the
/// code back to the catcher.
/// </summary>
internal sealed class ErrorWrapper : System.IO.IOException
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ErrorCode errorCode;

	public ErrorWrapper(ErrorCode errorCode)
	{
		this.errorCode = errorCode;
	}

	public ErrorCode GetWrapped()
	{
		return errorCode;
	}
}

internal sealed class ChartTitleModel : BoxStyleBase
{
	private readonly Aspose.Cells.Charts.Title title;

	private string itemName;

	private GalnoRas.Comparison.Result.Rectangle bounds;

	private int index;

	private IShapeStyle target;

	private BoxMetrics[] runs;

	/// <summary>
	/// The title must be stored before SplitRuns is called, because SplitRuns reads its text and
	/// per-character fonts.
	/// </summary>
	internal ChartTitleModel(Aspose.Cells.Charts.Title title)
	{
		StyleChanges(new List<StyleChangeInfo>());
		this.title = title;
		Runs(SplitRuns());
		ItemName(this.title.Text);
	}

	internal sealed override string ItemName()
	{
		return itemName;
	}

	internal sealed override void ItemName(string value)
	{
		itemName = value;
	}

	internal override GalnoRas.Comparison.Result.Rectangle Bounds()
	{
		return bounds;
	}

	internal override void Bounds(GalnoRas.Comparison.Result.Rectangle value)
	{
		bounds = value;
	}

	internal override int Index()
	{
		return index;
	}

	internal override void Index(int value)
	{
		index = value;
	}

	internal override IShapeStyle Target()
	{
		return target;
	}

	internal override void Target(IShapeStyle value)
	{
		target = value;
	}

	internal sealed override BoxMetrics[] Runs()
	{
		return runs;
	}

	internal sealed override void Runs(BoxMetrics[] value)
	{
		runs = value;
	}

	internal override object Value()
	{
		return title;
	}

	/// <summary>
	/// Each run is cast to ChangeStateBase, so a run of any other type makes this throw
	/// InvalidCastException; an empty runs array gives an empty list.
	/// </summary>
	internal override List<ChangeStateBase> GetChildChanges()
	{
		List<ChangeStateBase> list = new List<ChangeStateBase>();
		BoxMetrics[] array = Runs();
		foreach (BoxMetrics run in array)
		{
			list.Add((ChangeStateBase)run);
		}
		return list;
	}

	internal override string Label()
	{
		return "ChartTitle";
	}

	/// <summary>
	/// Offsets advance by each token's length, so every token gets the font of its exact character
	/// span. For example "Q1 Sales" gives "Q1", " " and "Sales", read with Characters(0,2),
	/// Characters(2,1) and Characters(3,5). A null title text gives an empty array.
	/// </summary>
	private BoxMetrics[] SplitRuns()
	{
		List<BoxMetrics> list = new List<BoxMetrics>();
		if (title.Text != null)
		{
			int offset = 0;
			string[] words = SplitWords();
			foreach (string text in words)
			{
				FontSetting setting = title.Characters(offset, text.Length);
				list.Add(new ComparisonRunItem(new ComparisonFont(setting.Font), text, ChangeType.None));
				offset += text.Length;
			}
		}
		return list.ToArray();
	}

	/// <summary>
	/// Each space becomes its own one-character token, and text between spaces becomes a word.
	/// Empty tokens, from leading, trailing or repeated spaces, are removed so no run has length
	/// zero: "a  b" yields "a", " ", " ", "b". This is only called once title.Text has been checked
	/// for null.
	/// </summary>
	private string[] SplitWords()
	{
		List<string> list = new List<string>();
		string text = "";
		string titleText = title.Text;
		for (int i = 0; i < titleText.Length; i++)
		{
			char c = titleText[i];
			if (c == ' ')
			{
				list.Add(text);
				list.Add(c.ToString());
				text = "";
			}
			else
			{
				text += c;
			}
		}
		list.Add(text);
		list.RemoveAll(word => word == "");
		return list.ToArray();
	}
}

/// <summary>
/// Maps the integer values 0 and 1 to the labels "Off" and "On".
/// </summary>
internal sealed class ToggleStateLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> Labels = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 1, "On" }
	};
}

internal abstract class WatermarkBase
{
	private WatermarkState state;

	protected WatermarkState Content()
	{
		return state;
	}

	protected void Content(WatermarkState value)
	{
		state = value;
	}

	/// <summary>
	/// Draws the watermark into an image part of the given width and height, saves the part, and
	/// then reads its stream as bytes. If the watermark's result list is not empty, its last entry
	/// is removed before the bytes are returned.
	/// </summary>
	protected static byte[] RenderWatermark(GalnoRas.Watermark.Watermark watermark, int width, int height)
	{
		using (ImageContentPart part = new ImageContentPart(width, height))
		{
			part.ScanWatermark(watermark);
			part.Save6();
			if (CollectionHelpers.HasItems<BaseWatermarkResult>(watermark.GetResults()))
			{
				watermark.GetResults().RemoveAt(watermark.GetResults().Count - 1);
			}
			return part.GetStream().bzic();
		}
	}

	/// <summary>
	/// Sets the image directly on the underlying worksheet, then calls ResetBackgroundImage on the
	/// wrapper after the native property has changed.
	/// </summary>
	protected static void SetBackgroundImage(SpreadsheetWorksheet worksheet, byte[] imageData)
	{
		Worksheet nativeWorksheet = worksheet.GetNativeWorksheet();
		nativeWorksheet.BackgroundImage = imageData;
		worksheet.ResetBackgroundImage();
	}
}

internal sealed class PdfConformance
{
	private PdfComplianceLevel2 level;

	/// <summary>
	/// The constructor is private, so instances can only be created inside this class.
	/// </summary>
	private PdfConformance(PdfComplianceLevel2 level)
	{
		Level(level);
	}

	public PdfComplianceLevel2 Level()
	{
		return level;
	}

	public void Level(PdfComplianceLevel2 value)
	{
		level = value;
	}

	public bool IsNotPdfA1()
	{
		return !IsPdfA1();
	}

	/// <summary>
	/// True for the two "A" conformance levels, PdfA1A and PdfA2A, and false for every other level.
	/// </summary>
	public bool IsPdfA1OrStrict()
	{
		if (Level() == PdfComplianceLevel2.PdfA1A)
		{
			return true;
		}
		return Level() == PdfComplianceLevel2.PdfA2A;
	}

	/// <summary>
	/// Despite its name, this returns true only when the level is neither a PDF/A-1 nor a PDF/A-2
	/// variant, that is, for Pdf15 and Pdf17.
	/// </summary>
	public bool IsNotPdfA2()
	{
		return !IsPdfA();
	}

	internal bool IsBaseVersion()
	{
		return IsPdf17Compatible();
	}

	internal bool IsPdf15()
	{
		return IsPdf15Compatible();
	}

	internal bool IsPdf15Only()
	{
		return IsPdf15Compatible();
	}

	/// <summary>
	/// Pdf17 and both PDF/A-2 levels count as 1.7-compatible. IsPdf15Compatible then adds Pdf15, so
	/// only the two PDF/A-1 levels fail that broader check.
	/// </summary>
	private bool IsPdf17Compatible()
	{
		if (Level() == PdfComplianceLevel2.Pdf17)
		{
			return true;
		}
		return IsPdfA2();
	}

	private bool IsPdf15Compatible()
	{
		if (Level() == PdfComplianceLevel2.Pdf15)
		{
			return true;
		}
		return IsPdf17Compatible();
	}

	internal bool IsPdfA()
	{
		if (IsPdfA1())
		{
			return true;
		}
		return IsPdfA2();
	}

	internal bool IsPdfA1()
	{
		PdfComplianceLevel2 value = Level();
		return value == PdfComplianceLevel2.PdfA1A || value == PdfComplianceLevel2.PdfA1B;
	}

	internal bool IsPdfA2()
	{
		PdfComplianceLevel2 value = Level();
		return value == PdfComplianceLevel2.PdfA2U || value == PdfComplianceLevel2.PdfA2A;
	}

	public bool IsBaseOrPdf15()
	{
		if (Level() == PdfComplianceLevel2.Pdf17)
		{
			return true;
		}
		return Level() == PdfComplianceLevel2.Pdf15;
	}

	/// <summary>
	/// Returns the file header line for the level: PDF/A-1 levels give 1.4, Pdf15 gives 1.5, and
	/// Pdf17 and the PDF/A-2 levels give 1.7. Any other enum value throws.
	/// </summary>
	internal string GetVersionString()
	{
		switch (Level())
		{
		case PdfComplianceLevel2.PdfA1A:
		case PdfComplianceLevel2.PdfA1B:
			return "%PDF-1.4";
		case PdfComplianceLevel2.Pdf15:
			return "%PDF-1.5";
		case PdfComplianceLevel2.Pdf17:
		case PdfComplianceLevel2.PdfA2U:
		case PdfComplianceLevel2.PdfA2A:
			return "%PDF-1.7";
		}
		throw new InvalidOperationException("Unknown PDF compliance level.");
	}

	/// <summary>
	/// Returns the PDF/A part number, or an empty string when the level is not PDF/A.
	/// </summary>
	internal string GetLevelNumber()
	{
		PdfComplianceLevel2 value = Level();
		if (value == PdfComplianceLevel2.PdfA1A || value == PdfComplianceLevel2.PdfA1B)
		{
			return "1";
		}
		if (value == PdfComplianceLevel2.PdfA2U || value == PdfComplianceLevel2.PdfA2A)
		{
			return "2";
		}
		return "";
	}

	/// <summary>
	/// Returns the PDF/A conformance letter, or an empty string for non-PDF/A levels.
	/// </summary>
	internal string GetLevelLetter()
	{
		switch (Level())
		{
		case PdfComplianceLevel2.PdfA1A:
		case PdfComplianceLevel2.PdfA2A:
			return "A";
		case PdfComplianceLevel2.PdfA1B:
			return "B";
		case PdfComplianceLevel2.PdfA2U:
			return "U";
		default:
			return "";
		}
	}
}

internal static class StreamExtensions
{
	/// <summary>
	/// Always copies from the start of the source into a new stream, rewound to position 0. A
	/// MemoryStream source is left positioned at its end. The capacity is cast from Length to int,
	/// so a source longer than int.MaxValue bytes does not fit.
	/// </summary>
	public static MemoryStream ToMemoryStream(Stream stream)
	{
		MemoryStream memoryStream = stream as MemoryStream;
		if (memoryStream != null)
		{
			MemoryStream copy = new MemoryStream((int)memoryStream.Length);
			memoryStream.Seek(0L, SeekOrigin.Begin);
			memoryStream.CopyTo(copy);
			copy.Seek(0L, SeekOrigin.Begin);
			return copy;
		}
		// Other streams are read in chunks through a pooled buffer. The pool may hand back an
		// array longer than 16384, so reads use array.Length. Seeking to 0 requires a seekable
		// source.
		byte[] array = ArrayPool<byte>.Shared.Rent(16384);
		try
		{
			MemoryStream result = new MemoryStream();
			stream.Seek(0L, SeekOrigin.Begin);
			int num;
			while ((num = stream.Read(array, 0, array.Length)) > 0)
			{
				result.Write(array, 0, num);
			}
			result.Seek(0L, SeekOrigin.Begin);
			return result;
		}
		finally
		{
			// The finally block returns the buffer to the pool even if a read throws; it is
			// returned without clearing.
			ArrayPool<byte>.Shared.Return(array, false);
		}
	}

	/// <summary>
	/// MemoryStream.ToArray copies the whole content no matter where the stream is positioned.
	/// Other streams are first copied into a temporary MemoryStream, which is then disposed.
	/// </summary>
	public static byte[] ToByteArray(Stream stream)
	{
		MemoryStream memoryStream = stream as MemoryStream;
		if (memoryStream != null)
		{
			return memoryStream.ToArray();
		}
		using (MemoryStream copy = ToMemoryStream(stream))
		{
			return copy.ToArray();
		}
	}
}

internal sealed class FontEmbedder
{
	private readonly List<PhysicalFontInfo> physicalFonts;

	internal FontEmbedder()
	{
		physicalFonts = new List<PhysicalFontInfo>();
	}

	/// <summary>
	/// Adds at most one CSS font face for the font, chosen by the extraction option. Enum values
	/// not handled by a case fall to the default branch and reach the throw at the end.
	/// </summary>
	private void EmbedFont(bool isEmbedded, bool isSubset, ZenbeMex.Fonts.FontInfo fontInfo, FontExtractionOptions options, StyleSheet styleSheet)
	{
		switch (options)
		{
		default:
			break;
		case FontExtractionOptions.ExtractAllEmbedded:
			AddFontFace(string.Empty, fontInfo.Name, GetEmbeddedFontStream(fontInfo), styleSheet);
			return;
		case FontExtractionOptions.ExtractEmbeddedWithoutSystem:
			if (!isEmbedded)
			{
				AddFontFace(string.Empty, fontInfo.Name, GetEmbeddedFontStream(fontInfo), styleSheet);
				return;
			}
			// An embedded font that matches a known physical font by name is skipped, through the
			// NotExtract case.
			if (SequenceUtilities.ExistsMatch<PhysicalFontInfo>(physicalFonts, font => NamesMatch(font.FullFontName, fontInfo.Name)))
			{
				goto case FontExtractionOptions.NotExtract;
			}
			AddFontFace(string.Empty, fontInfo.Name, GetEmbeddedFontStream(fontInfo), styleSheet);
			return;
		// Embedded or subset font data is tried first. If none is found, the first physical font
		// whose name matches and whose file opens is used. Every path ends in NotExtract, which
		// returns without adding anything more.
		case FontExtractionOptions.ExtractAll:
		{
			Stream stream = null;
			if (isEmbedded || isSubset)
			{
				stream = GetEmbeddedFontStream(fontInfo);
			}
			if (stream != null)
			{
				AddFontFace(string.Empty, fontInfo.Name, stream, styleSheet);
				return;
			}
			foreach (PhysicalFontInfo item in physicalFonts)
			{
				if (NamesMatch(item.FullFontName, fontInfo.Name))
				{
					FileStream fileStream = OpenFontFile(item.FilePath);
					if (fileStream != null)
					{
						AddFontFace(item.FilePath, fontInfo.Name, fileStream, styleSheet);
						goto case FontExtractionOptions.NotExtract;
					}
				}
			}
			goto case FontExtractionOptions.NotExtract;
		}
		case FontExtractionOptions.NotExtract:
			return;
		}
		throw new ArgumentOutOfRangeException("extractFontOption", options, "Internal error - The current index out of range");
	}

	/// <summary>
	/// The comparison ignores case under the invariant culture and also accepts a full name with "
	/// Regular" added, so "X" matches "X Regular".
	/// </summary>
	private static bool NamesMatch(string fullName, string name)
	{
		StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase;
		return string.Equals(fullName, name, stringComparison) || string.Equals(fullName, name + " Regular", stringComparison);
	}

	/// <summary>
	/// Nothing is added when the stream is null or the loader returns no resource. Streams without
	/// a file path are read as TrueType; otherwise the type comes from the file extension.
	/// </summary>
	private static void AddFontFace(string filePath, string name, Stream stream, StyleSheet styleSheet)
	{
		if (stream == null)
		{
			return;
		}
		FontType fontType = FontType.Ttf;
		if (!string.IsNullOrEmpty(filePath))
		{
			fontType = FontType.ParseFromFilenameWithExtension(filePath);
		}
		FontResourceBase resource = FontResourceLoader.rsj(stream, name, fontType);
		if (resource == null)
		{
			return;
		}
		CssFontFace fontFace = new CssFontFace(name);
		fontFace.GetFontResources().Add(resource);
		styleSheet.AddItem(fontFace);
	}

	private static Stream GetEmbeddedFontStream(ZenbeMex.Fonts.FontInfo fontInfo)
	{
		fontInfo.GetEmbeddedFontAsOpenType(EmbeddedFontStyle.Regular);
		// Tries the four styles in cast order, first through GetEmbeddedFontAsOpenType and then
		// through GetEmbeddedFont with the OpenType format. The first non-null array wins, and
		// null is returned if all eight attempts fail.
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				byte[] array = (i == 0) ? fontInfo.GetEmbeddedFontAsOpenType((EmbeddedFontStyle)j) : fontInfo.GetEmbeddedFont(EmbeddedFontFormat.OpenType, (EmbeddedFontStyle)j);
				if (array != null)
				{
					return new MemoryStream(array);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null for an empty path or a missing file; otherwise the caller owns the opened
	/// stream.
	/// </summary>
	private static FileStream OpenFontFile(string path)
	{
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
		{
			return null;
		}
		return File.OpenRead(path);
	}
}

internal sealed class JpegPageWriter : JpgViewBase
{
	private readonly MailViewer viewer;

	private IndexRange options;

	private MailViewer GetViewer()
	{
		return viewer;
	}

	/// <summary>
	/// The query options are created once and reused. Each call only changes Start, turning a
	/// 1-based page number into a 0-based index, so page 3 sets Start to 2.
	/// </summary>
	private IndexRange GetOptions(int pageNumber)
	{
		if (options == null)
		{
			options = GetViewer().CreateQueryOptions();
			options.ImageFormat(Image2DFormat.Jpeg);
			options.Kind(RenderSettings3.Quality);
		}
		options.Start(pageNumber - 1);
		return options;
	}

	protected internal override void WritePage(int pageNumber, Stream output)
	{
		IndexRange pageOptions = GetOptions(pageNumber);
		GetViewer().GetViewContext().cger(output, pageOptions);
	}
}

internal sealed class DocumentMover
{
	private readonly SearchIndex4 index;

	private readonly SynchronizedStateHolder stateHolder;

	private readonly TempFileAllocator tempFiles;

	private readonly EventHub events;

	private readonly ReaderWriterLockWrapper indexLock;

	public DocumentMover(SearchIndex4 index, SynchronizedStateHolder stateHolder, TempFileAllocator tempFiles, EventHub events, ReaderWriterLockWrapper indexLock)
	{
		this.index = index;
		this.stateHolder = stateHolder;
		this.tempFiles = tempFiles;
		this.events = events;
		this.indexLock = indexLock;
	}

	/// <summary>
	/// Returns false without moving if the holder cannot enter the renaming state. Any exception
	/// from the move is logged and turned into false. The finally block submits ReleaseLockJob
	/// whether the move succeeded or not.
	/// </summary>
	public bool TryMoveDocument(string path, string newPath)
	{
		if (!stateHolder.TryInitialize(new RenamingIndexState()))
		{
			return false;
		}
		try
		{
			return MoveDocument(path, newPath);
		}
		catch (System.Exception ex)
		{
			LogError(ex.ToString());
			return false;
		}
		finally
		{
			stateHolder.TryInitialize(new ReleaseLockJob());
		}
	}

	/// <summary>
	/// Both paths are made absolute before lookup, so relative and absolute forms of the same file
	/// match. It throws if the source is not indexed or the target already is.
	/// </summary>
	public bool MoveDocument(string path, string newPath)
	{
		string fullPath = Path.GetFullPath(path);
		string newFullPath = Path.GetFullPath(newPath);
		if (!index.GetDocumentIds().ContainsKey(fullPath))
		{
			throw new InvalidOperationException("The index does not contain the specified document: " + fullPath);
		}
		if (index.GetDocumentIds().ContainsKey(newFullPath))
		{
			throw new InvalidOperationException("The index already contains the specified document: " + newFullPath);
		}
		// The timestamp comes from the new path. If no file exists there, File.GetLastWriteTime
		// returns a fixed far-past time instead of throwing.
		DateTime lastWriteTime = File.GetLastWriteTime(newFullPath);
		Dictionary<string, IndexedDocument> documents = index.GetDocuments();
		IndexedDocument document = null;
		if (documents.ContainsKey(fullPath))
		{
			document = documents[fullPath];
		}
		// Entries of GetWords are treated here as path prefixes. If none of them starts the new
		// path, the new full path itself is added inside the locked section.
		List<string> prefixes = index.GetWords();
		bool prefixFound = false;
		for (int i = 0; i < prefixes.Count; i++)
		{
			string prefix = prefixes[i];
			if (newFullPath.StartsWith(prefix))
			{
				prefixFound = true;
				break;
			}
		}
		// Lookups before this point run without the lock. All changes to the index maps and files
		// happen under the write lock, which is released in the finally block.
		indexLock.AcquireWriteLock();
		try
		{
			// The document keeps its numeric id: only the path keys in both directions are
			// swapped, and the stored document is rebuilt with the new path and timestamp.
			int documentId = index.GetDocumentIds()[fullPath];
			index.GetDocumentIds().Remove(fullPath);
			index.GetDocumentIds().Add(newFullPath, documentId);
			index.GetPathsById().Remove(documentId);
			index.GetPathsById().Add(documentId, newFullPath);
			if (document != null)
			{
				index.GetDocuments().Remove(fullPath);
				IndexedDocument movedDocument = new IndexedDocument(document.aptk(), newFullPath, lastWriteTime, document.aptn());
				index.GetDocuments().Add(newFullPath, movedDocument);
			}
			if (!prefixFound)
			{
				index.GetWords().Add(newFullPath);
			}
			index.SetPathsFromResolver(tempFiles);
			// Each index file gets a pair of steps: an IndexFileSwap with a ".temp" path, then a
			// step that moves or removes the file. Step runs the queued steps; on forward success
			// both temp files are deleted.
			ItemCursor operations = new ItemCursor();
			string infoFilePath = index.GetIndexInfoFilePath();
			string infoTempPath = infoFilePath + ".temp";
			operations.Add(new IndexFileSwap(index, infoFilePath, infoTempPath));
			string infoPath = index.GetIndexInfoPath();
			operations.Add(new PathRemover(index, infoFilePath, infoPath));
			string index0FilePath = index.GetIndex0FilePath();
			string index0TempPath = index0FilePath + ".temp";
			operations.Add(new IndexFileSwap(index, index0FilePath, index0TempPath));
			string index0InfoPath = index.GetIndex0InfoPath();
			operations.Add(new FileMoveOperation(index, index0FilePath, index0InfoPath));
			operations.Step();
			if (operations.GetForwardResult().bvar)
			{
				FileCleanup.DeleteFileSafely(infoTempPath, events);
				FileCleanup.DeleteFileSafely(index0TempPath, events);
			}
			else
			{
				events.cnzm(operations.GetForwardResult().bvas);
				if (!operations.GetBackwardResult().bvar)
				{
					events.cnzn(operations.GetBackwardResult().bvas);
				}
			}
		}
		finally
		{
			indexLock.ReleaseWriteLock();
		}
		return true;
	}

	private void LogError(string message)
	{
		events.cnzm(message, false);
	}
}

[Serializable]
[SerializationMarker]
[Metadata]
internal struct NullableDecimal
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly decimal value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool hasValue;

	public NullableDecimal(decimal value)
	{
		this.value = value;
		hasValue = true;
	}

	public bool HasValue()
	{
		return hasValue;
	}

	public decimal GetValue()
	{
		if (!HasValue())
		{
			throw new InvalidOperationException("NullableDecimal doesn't have a value.");
		}
		return value;
	}

	/// <summary>
	/// Returns the stored decimal without checking HasValue, so an empty instance gives 0.
	/// </summary>
	[ExposedMember]
	public decimal RawValue()
	{
		return value;
	}

	[ExposedMember]
	public decimal GetValueOrDefault(decimal defaultValue)
	{
		if (HasValue())
		{
			return value;
		}
		return defaultValue;
	}

	[LabelAttribute12("C++ doesn't support untyped interfaces")]
	public override bool Equals(object obj)
	{
		if (obj is NullableDecimal)
		{
			return EqualsValue((NullableDecimal)obj);
		}
		return false;
	}

	/// <summary>
	/// Two empty instances compare equal, since both hold 0. An empty and a non-empty instance
	/// never do.
	/// </summary>
	[ExposedMember]
	public bool EqualsValue(NullableDecimal other)
	{
		if (HasValue() != other.HasValue())
		{
			return false;
		}
		return value == other.value;
	}

	/// <summary>
	/// Always false when empty, even when other is 0.
	/// </summary>
	[ExposedMember]
	public bool ValueEquals(decimal other)
	{
		if (!HasValue())
		{
			return false;
		}
		return value.Equals(other);
	}

	/// <summary>
	/// Empty instances hash to 0, which matches EqualsValue treating every empty instance as equal.
	/// </summary>
	[ExposedMember]
	public override int GetHashCode()
	{
		if (HasValue())
		{
			return value.GetHashCode();
		}
		return 0;
	}
}

internal sealed class BerObjectWriter : Asn1OutputStream
{
	[Obsolete("Use version taking an Asn1Encodable arg instead")]
	public override void AddObject(object obj)
	{
		if (obj == null)
		{
			agfu();
		}
		else if (obj is PdfObject)
		{
			((PdfObject)obj).WriteTo(this);
		}
		else if (obj is AsnEncodable)
		{
			((AsnEncodable)obj).GetContent().WriteTo(this);
		}
		else
		{
			throw new IOException("object not BerEncodable");
		}
	}
}

internal sealed class ChangeOptions : DocumentOptionsBase
{
	/// <summary>
	/// Mode starts at ChangeMode.Default, while enabled and locked start false; the font provider
	/// goes only to the base class.
	/// </summary>
	private ChangeMode mode = ChangeMode.Default;

	private bool enabled;

	private bool locked;

	public ChangeOptions(IFontProvider fontProvider)
		: base(fontProvider)
	{
	}

	public ChangeMode Mode()
	{
		return mode;
	}

	public void Mode(ChangeMode value)
	{
		mode = value;
	}

	public bool Enabled()
	{
		return enabled;
	}

	public void Enabled(bool value)
	{
		enabled = value;
	}

	public bool Locked()
	{
		return locked;
	}

	public void Locked(bool value)
	{
		locked = value;
	}
}
