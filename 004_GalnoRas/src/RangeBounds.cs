/*
 * Holds a set of small internal helpers that share no state with each other. EvaluationLimits
 * keeps process-wide counters and watermark records behind one lock object, so its checks apply
 * across all threads of the process. The archive, TIFF and image-frame types adapt stored content
 * into streams, data URIs or written buffers. SlidePresentationBuilder is created through Create
 * and then driven by ProcessShapes or ProcessShapesForSave; each picks the target slide before
 * walking the element's children. The remaining classes produce temp streams, multiply font sizes
 * over a document tree, and narrow a detected file type to markup formats.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;
using Content = GalnoRas.Watermark.Contents.Content;
using ConversionFileType = GalnoRas.Conversion.FileTypes.FileType;
using EditableDocument = GalnoRas.Editor.EditableDocument;
using FileFormat = GalnoRas.Parser.Options.FileFormat;
using FileInfo = GalnoRas.Parser.Options.FileInfo;
using FileType = GalnoRas.Parser.Options.FileType;
using HorizontalAlignment = GalnoRas.Watermark.Common.HorizontalAlignment;
using IDocumentInfo = GalnoRas.Conversion.Contracts.IDocumentInfo;
using IImageResource = GalnoRas.Editor.HtmlCss.Resources.Images.IImageResource;
using ILayoutSlide = Aspose.Slides.ILayoutSlide;
using IMasterLayoutSlideCollection = Aspose.Slides.IMasterLayoutSlideCollection;
using IPPImage = Aspose.Slides.IPPImage;
using IPresentation = Aspose.Slides.IPresentation;
using ISlide = Aspose.Slides.ISlide;
using LoadOptions = GalnoRas.Parser.Options.LoadOptions;
using LzmaArchive = Aspose.Zip.LZMA.LzmaArchive;
using LzmaDocumentInfo = GalnoRas.Conversion.Contracts.LzmaDocumentInfo;
using PngColorType = SelneNo.FileFormats.Png.PngColorType;
using PngOptions = SelneNo.ImageOptions.PngOptions;
using Presentation = Aspose.Slides.Presentation;
using PresentationSaveOptions = GalnoRas.Editor.Options.PresentationSaveOptions;
using RasterImageResourceBase = GalnoRas.Editor.HtmlCss.Resources.Images.Raster.RasterImageResourceBase;
using SlideLayoutType = Aspose.Slides.SlideLayoutType;
using TiffFrame = SelneNo.FileFormats.Tiff.TiffFrame;
using VerticalAlignment = GalnoRas.Watermark.Common.VerticalAlignment;
using Watermark = GalnoRas.Watermark.Watermark;
using WatermarkColor = GalnoRas.Watermark.Watermarks.Color;
using WatermarkFont = GalnoRas.Watermark.Watermarks.Font;
using WordVisitor = ZenbeMex.DocumentVisitor;

/// <summary>
/// Stores either an int pair or a long pair, depending on which constructor ran, and the other pair
/// stays at zero. So RangeBounds(1, 2) and RangeBounds(1L, 2L) are never equal.
/// </summary>
internal sealed class RangeBounds
{
	public RangeBounds(int start, int end)
	{
		this.startInt = start;
		this.endInt = end;
	}

	public RangeBounds(long start, long end)
	{
		this.startLong = start;
		this.endLong = end;
	}

	private int startInt;

	private int endInt;

	private long startLong;

	private long endLong;

	public int GetEndInt()
	{
		return this.endInt;
	}

	public int GetStartInt()
	{
		return this.startInt;
	}

	public long GetEndLong()
	{
		return this.endLong;
	}

	public long GetStartLong()
	{
		return this.startLong;
	}

	public override bool Equals(object obj)
	{
		RangeBounds bounds = obj as RangeBounds;
		return bounds != null && bounds.endInt == this.endInt && bounds.startInt == this.startInt && bounds.endLong == this.endLong && bounds.startLong == this.startLong;
	}

	public override int GetHashCode()
	{
		// XOR lets matching values cancel. An int pair (5, 5) with zero longs hashes to 0, so any
		// range whose start equals its end collides.
		return this.endInt.GetHashCode() ^ this.startInt.GetHashCode() ^ this.endLong.GetHashCode() ^ this.startLong.GetHashCode();
	}
}

[MetadataAttribute("Manual porting by design.")]
internal sealed class EncodingHolder
{
	internal EncodingHolder(Encoding encoding)
	{
		this.encoding = encoding;
	}

	internal Encoding GetEncoding()
	{
		return this.encoding;
	}

	internal Encoding GetEncodingValue()
	{
		return this.encoding;
	}

	private readonly Encoding encoding;
}

internal sealed class PowerStateLabels : EnumValueInterpreter3<int>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> labels = new Dictionary<int, string>
	{
		{
			0,
			"Display"
		},
		{
			1,
			"Retain power off status"
		}
	};
}

internal static class EvaluationLimits
{
	/// <summary>
	/// Builds a new DefaultWatermark on each call. AddWatermark skips DefaultWatermark instances,
	/// so this one never counts toward the per-content limit.
	/// </summary>
	public static DefaultWatermark CreateEvaluationWatermark()
	{
		return new DefaultWatermark("Evaluation only. Created with GalnoRas.Watermark. Copyright 2024 Example Vendor Inc.", new WatermarkFont("Arial", 12f))
		{
			HorizontalAlignment = HorizontalAlignment.Left,
			VerticalAlignment = VerticalAlignment.Top,
			ForegroundColor = WatermarkColor.Red
		};
	}

	public static void CountDocumentLoad()
	{
		// Counting runs only when IsEvaluationMode returns false; otherwise the call returns at
		// once.
		if (EvaluationLimits.IsEvaluationMode())
		{
			return;
		}
		// Monitor.Enter with the ref flag lets finally release the lock only if it was really
		// taken. The counter is volatile, but the increment and the check still need the lock to
		// act as one step across threads.
		object obj = EvaluationLimits.syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			EvaluationLimits.loadedDocumentCount++;
			// The check follows the increment, so ten calls pass and the eleventh throws. The
			// count stays raised after the throw, so every later call throws too.
			if (EvaluationLimits.loadedDocumentCount > 10)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Only {0} documents can be loaded per application run in evaluation mode.", new object[]
				{
					10
				}));
			}
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}

	public static void AddWatermark(Content content, Watermark watermark)
	{
		// Registration happens only when IsEvaluationMode returns false and the watermark is not a
		// DefaultWatermark; all other calls do nothing.
		if (!EvaluationLimits.IsEvaluationMode() && !(watermark is DefaultWatermark))
		{
			object obj = EvaluationLimits.syncRoot;
			bool flag = false;
			try
			{
				Monitor.Enter(obj, ref flag);
				// Example: the first watermark on a content creates a one-entry list. Adding the
				// same instance again, while IsSameAs still matches its stored snapshot, finds the
				// entry and changes nothing. Any other watermark finds no entry while the list
				// holds one, so it throws.
				if (EvaluationLimits.watermarksByContent.ContainsKey(content))
				{
					EvaluationLimits.WatermarkEntry entry = EvaluationLimits.FindEntry(EvaluationLimits.watermarksByContent[content], watermark);
					if (EvaluationLimits.watermarksByContent[content].Count >= 1 && entry == null)
					{
						throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Only {0} watermark can be added to a document per editing session in evaluation mode.", new object[]
						{
							1
						}));
					}
					if (entry == null)
					{
						EvaluationLimits.watermarksByContent[content].Add(new EvaluationLimits.WatermarkEntry(watermark));
					}
				}
				else
				{
					EvaluationLimits.watermarksByContent.Add(content, new List<EvaluationLimits.WatermarkEntry>
					{
						new EvaluationLimits.WatermarkEntry(watermark)
					});
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(obj);
				}
			}
		}
	}

	public static void ValidatePartChange()
	{
		if (!EvaluationLimits.IsEvaluationMode())
		{
			throw new InvalidOperationException("Adding/removing of document parts is not allowed in evaluation mode.");
		}
	}

	public static void ReportDataSize(long size)
	{
		// Example: 25,000,000 bytes records about 23.84 as a double (bytes over 1,048,576). It
		// also records 2 as a long, because 25,000,000 / 20,971,520 is about 1.19 and rounds up. A
		// size of 0 records 0.0 and skips the long.
		UsageTracker.GetInstance().RecordDouble((double)size / 1048576.0);
		long num = (long)Math.Ceiling((double)size / 20971520.0);
		if (num > 0L)
		{
			UsageTracker.GetInstance().RecordLong(num);
		}
	}

	internal static bool IsFullLicense()
	{
		return RuntimeBridge.LoadGlobal() == LicenseState.FileSizeLimitation;
	}

	internal static bool IsEvaluationMode()
	{
		return new HostBridge().IsEnabled();
	}

	/// <summary>
	/// A match needs both the very same instance and IsSameAs against the value captured when the
	/// entry was made. A null return means no entry matched.
	/// </summary>
	private static EvaluationLimits.WatermarkEntry FindEntry(IList<EvaluationLimits.WatermarkEntry> entries, Watermark watermark)
	{
		foreach (EvaluationLimits.WatermarkEntry entry in entries)
		{
			if (watermark == entry.GetWatermark() && watermark.IsSameAs(entry.GetSnapshot()))
			{
				return entry;
			}
		}
		return null;
	}

	/// <summary>
	/// Process-wide count of calls that reached the counter in CountDocumentLoad; nothing in this
	/// class resets it.
	/// </summary>
	private static volatile int loadedDocumentCount;

	private static readonly object syncRoot = new object();

	/// <summary>
	/// Holds the watermarks registered per content, keyed with the dictionary's default comparer.
	/// Entries are only ever added here.
	/// </summary>
	private static readonly IDictionary<Content, IList<EvaluationLimits.WatermarkEntry>> watermarksByContent = new Dictionary<Content, IList<EvaluationLimits.WatermarkEntry>>();

	/// <summary>
	/// Pairs a registered watermark with a second Watermark captured at construction, which
	/// FindEntry compares against through IsSameAs.
	/// </summary>
	private sealed class WatermarkEntry
	{
		public WatermarkEntry(Watermark watermark)
		{
			this.SetWatermark(watermark);
			this.SetSnapshot(watermark.__nd8dd7ecaa31877b0cb5ef8cb());
		}

		public Watermark GetWatermark()
		{
			return this.watermark;
		}

		public void SetWatermark(Watermark value)
		{
			this.watermark = value;
		}

		public Watermark GetSnapshot()
		{
			return this.snapshot;
		}

		public void SetSnapshot(Watermark value)
		{
			this.snapshot = value;
		}

		private Watermark watermark;

		private Watermark snapshot;
	}
}

internal sealed class ImageFrameRenderer : ArchiveEntryBuffer
{
	private readonly DrawingShape shape;

	/// <summary>
	/// The base receives what the coordinator's handler returns for ResourceKind.Image. The shape
	/// is kept so it can be emitted at write time.
	/// </summary>
	internal ImageFrameRenderer(Coordinator coordinator, DrawingShape shape) : base(coordinator.GetHandler().bnjs(ResourceKind.Image))
	{
		this.shape = shape;
	}

	internal override void __n170dfaf5e64b7d4ae1321b15(BinaryRecordWriter writer)
	{
		// The shape is emitted into this buffer's writer first, so its output is present before
		// the base writes the buffer out.
		new CodeEmitter(this.GetWriter()).EmitSegment(this.shape);
		base.__n170dfaf5e64b7d4ae1321b15(writer);
	}
}

internal sealed class LzmaArchiveDocument : ArchiveDocumentBase<LzmaArchive>, IStreamSet, IWritableConversion, IConvertibleDocument, IDisposable, IConvertTask
{
	public override void Dispose3()
	{
		// An empty Content yields a new empty archive in brsu; otherwise the archive is loaded
		// from Content's bytes.
		base.brsu = ((this.Content().Length == 0L) ? LoaderFactory2.CreateLzmaArchive() : LoaderFactory2.LoadLzmaArchive(this.Content()));
	}

	public override IDocumentInfo DocumentInfo()
	{
		ConversionFileType fileType = base.FileType();
		return new LzmaDocumentInfo(fileType, base.Length());
	}

	public void __nee020182782deca2b363d184(string name, Stream stream)
	{
		// The stream becomes the archive's source. Content is then cut to zero length before Save
		// writes into it, so no bytes of an older, longer archive remain past the new end. Finally
		// brsu is reloaded from the rewritten Content.
		this.brsy().SetSource(stream);
		this.Content().SetLength(0L);
		this.brsy().Save(this.Content());
		base.brsu = LoaderFactory2.LoadLzmaArchive(this.Content());
	}

	public override int PageCount()
	{
		return 1;
	}

	/// <summary>
	/// As an iterator, this runs only when enumerated, and each enumeration extracts into a new
	/// stream. Rewinding to 0 lets readers start at the first byte, and exactly one entry with an
	/// empty name is yielded.
	/// </summary>
	public IEnumerable<INamedStream> __nf476305c8cdec977b14c355c()
	{
		MemoryStream stream = new MemoryStream();
		this.brsy().Extract(stream);
		stream.Position = 0;
		yield return new NamedStreamEntry("", stream);
	}
}

internal sealed partial class SlidePresentationBuilder : FillFormatContainer
{
	private readonly EditableDocument document;

	private readonly IPresentation presentation;

	private readonly StyleSheet styleSheet;

	private ISlide currentSlide;

	private SlidePresentationBuilder(IPresentation presentation, EditableDocument document) : base(document)
	{
		this.presentation = presentation;
		this.document = document;
		// The stylesheet is chosen once, here, from the model's collection; later calls to
		// GetSlide return this same choice.
		this.styleSheet = SlidePresentationBuilder.FindStyleSheet(this.document.GetModel().bkxx());
	}

	internal SlideLayoutType ParseLayoutType()
	{
		// A missing or non-numeric layout value becomes -1 and is cast to SlideLayoutType
		// unchecked. If GetByType then finds no layout for it, the slide helpers fall back to the
		// Blank layout.
		int layoutType;
		if (!int.TryParse(SlideSetting.SlideLayout.ResolveValue(this.GetElement()), out layoutType))
		{
			layoutType = -1;
		}
		return (SlideLayoutType)layoutType;
	}

	internal override IPresentation GetPresentation()
	{
		return this.presentation;
	}

	internal override Dictionary<string, IPPImage> GetImages()
	{
		return SlidePresentationBuilder.AddImages(this.document.Images, this.GetPresentation());
	}

	internal override StyleSheet GetSlide()
	{
		return this.styleSheet;
	}

	internal ISlide GetCurrentSlide()
	{
		return this.currentSlide;
	}

	internal static SlidePresentationBuilder Create(Presentation presentation, EditableDocument document)
	{
		// Only the presentation is checked for null. The document is used at once in the
		// constructor to pick the stylesheet.
		if (presentation == null)
		{
			throw new ArgumentNullException("presentation", "Input presentation document is NULL or it is not presentation format");
		}
		return new SlidePresentationBuilder(presentation, document);
	}

	private static Dictionary<string, IPPImage> AddImages(IEnumerable<IImageResource> images, IPresentation presentation)
	{
		// Only raster resources are added, keyed by FilenameWithExtension. When two share a name,
		// the first wins and the later one is never added to the presentation's images.
		Dictionary<string, IPPImage> result = new Dictionary<string, IPPImage>();
		foreach (IImageResource image in images)
		{
			RasterImageResourceBase raster = image as RasterImageResourceBase;
			if (raster == null)
			{
				continue;
			}
			if (!result.ContainsKey(raster.FilenameWithExtension))
			{
				result.Add(raster.FilenameWithExtension, presentation.Images.AddImage(raster.ByteContent));
			}
		}
		return result;
	}

	private static ISlide ReplaceFirstSlide(IPresentation presentation, SlideLayoutType layoutType)
	{
		if (presentation == null)
		{
			throw new ArgumentNullException("presentation", "Input presentation document is NULL or it is not presentation format");
		}
		// This step needs at least one slide and one master. The old first slide is removed and an
		// empty one is inserted at 0, from the matching layout or else the Blank layout. Its
		// shapes are then cleared.
		presentation.Slides.Remove(presentation.Slides[0]);
		IMasterLayoutSlideCollection layouts = presentation.Masters[0].LayoutSlides;
		ILayoutSlide layout = layouts.GetByType(layoutType);
		if (layout == null)
		{
			layout = layouts.GetByType(SlideLayoutType.Blank);
		}
		presentation.Slides.InsertEmptySlide(0, layout);
		presentation.Slides[0].Shapes.Clear();
		return presentation.Slides[0];
	}

	private static ISlide PrepareTargetSlide(IPresentation presentation, SlideLayoutType layoutType, PresentationSaveOptions options)
	{
		if (presentation == null)
		{
			throw new ArgumentNullException("presentation", "Input presentation document is NULL or it is not presentation format");
		}
		// SlideNumber 0 means replace the first slide. Positive numbers are 1-based, and negative
		// ones count back from the end.
		if (options.SlideNumber == 0)
		{
			return SlidePresentationBuilder.ReplaceFirstSlide(presentation, layoutType);
		}
		int index;
		if (options.InsertAsNewSlide)
		{
			IMasterLayoutSlideCollection layouts = presentation.Masters[0].LayoutSlides;
			ILayoutSlide layout = layouts.GetByType(layoutType) ?? layouts.GetByType(SlideLayoutType.Blank);
			// Insert case, with 5 slides: SlideNumber 3 gives index 2, -1 gives 5 (the end), and
			// -2 gives 4. The index is clamped to 0..Count, where Count is the appended slide's
			// own position.
			if (options.SlideNumber > 0)
			{
				index = options.SlideNumber - 1;
			}
			else
			{
				index = presentation.Slides.Count + options.SlideNumber + 1;
			}
			if (index < 0)
			{
				index = 0;
			}
			if (index > presentation.Slides.Count)
			{
				index = presentation.Slides.Count;
			}
			// AddEmptySlide appends, so the slide is moved only when the wanted index differs from
			// its appended position.
			ISlide slide = presentation.Slides.AddEmptySlide(layout);
			if (index != slide.SlideNumber - 1)
			{
				presentation.Slides.Reorder(index, slide);
			}
		}
		else
		{
			// Overwrite case, with 5 slides: SlideNumber 2 gives index 1 and -1 gives 4, the last
			// slide. 9 is clamped to 4 and -9 to 0.
			if (options.SlideNumber > 0)
			{
				index = options.SlideNumber - 1;
			}
			else
			{
				index = presentation.Slides.Count + options.SlideNumber;
			}
			if (index >= presentation.Slides.Count)
			{
				index = presentation.Slides.Count - 1;
			}
			if (index < 0)
			{
				index = 0;
			}
		}
		// The chosen slide, new or existing, is emptied of shapes before the element walk fills
		// it.
		presentation.Slides[index].Shapes.Clear();
		return presentation.Slides[index];
	}

	internal void ProcessShapes()
	{
		cgor(this.GetPresentation(), this);
		// currentSlide is assigned before the walk, so it is already set when each handler is
		// built from this builder.
		this.currentSlide = SlidePresentationBuilder.ReplaceFirstSlide(this.GetPresentation(), this.ParseLayoutType());
		ElementNode4 element = this.GetElement().FirstChildElement() as ElementNode4;
		while (element != null)
		{
			// Master and layout shape elements both go to LayoutShapeHandler; every other child
			// becomes a ShapeMarker2. Each handler is released right after it is built, in
			// document order.
			if (element.GetContext().bebf().uqw("masterShapes"))
			{
				SlidePresentationBuilder.ReleaseHandle(new LayoutShapeHandler(this, element));
			}
			else if (element.GetContext().bebf().uqw("layoutShapes"))
			{
				SlidePresentationBuilder.ReleaseHandle(new LayoutShapeHandler(this, element));
			}
			else
			{
				SlidePresentationBuilder.ReleaseHandle(new ShapeMarker2(this, element));
			}
			element = element.FindNextOfType() as ElementNode4;
		}
	}

	internal void ProcessShapesForSave(PresentationSaveOptions options)
	{
		// Unlike ProcessShapes, this makes no cgor call, takes the target slide from the save
		// options, and skips master and layout shape elements.
		this.currentSlide = SlidePresentationBuilder.PrepareTargetSlide(this.GetPresentation(), this.ParseLayoutType(), options);
		ElementNode4 element = this.GetElement().FirstChildElement() as ElementNode4;
		while (element != null)
		{
			if (!element.GetContext().bebf().uqw("masterShapes") && !element.GetContext().bebf().uqw("layoutShapes"))
			{
				SlidePresentationBuilder.ReleaseHandle(new ShapeMarker2(this, element));
			}
			element = element.FindNextOfType() as ElementNode4;
		}
	}

	private static void ReleaseHandle(IResourceHandle2 handle)
	{
		handle.Release();
	}

	/// <summary>
	/// Choice order: a sheet named style.css; else the only sheet, or null when there are none;
	/// else the first sheet containing the selector built from ClassName("slide"); else the first
	/// sheet.
	/// </summary>
	private static StyleSheet FindStyleSheet(CssTextCollection styles)
	{
		if (styles.Contains("style.css"))
		{
			return styles["style.css"];
		}
		if (styles.Count <= 1)
		{
			if (styles.Count != 0)
			{
				return styles[0];
			}
			return null;
		}
		ClassName slideClass = new ClassName("slide");
		for (int i = 0; i < styles.Count; i++)
		{
			StyleSheet sheet = styles[i];
			if (sheet.ContainsSelector(slideClass.ToString()))
			{
				return sheet;
			}
		}
		if (styles.Count != 0)
		{
			return styles[0];
		}
		return null;
	}
}

internal sealed class TiffPageProvider : ImagePageTemplate
{
	private readonly TiffPageSource tiffSource;

	private TiffPageSource GetTiffSource()
	{
		return this.tiffSource;
	}

	protected override string GetImageSource(int page)
	{
		string result;
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// page is 1-based, so page 1 reads Frames[0]. The frame is encoded as
			// truecolor-with-alpha PNG in memory and turned into a data URI before the stream is
			// disposed.
			TiffFrame frame = this.GetTiffSource().bjxc().Frames[page - 1];
			PngOptions pngOptions = new PngOptions();
			pngOptions.ColorType = PngColorType.TruecolorWithAlpha;
			frame.Save(memoryStream, pngOptions);
			result = ImageDataUris.StreamToDataUri(memoryStream, "png");
		}
		return result;
	}

	protected override PageInfo2 GetResponsiveStyles(int page)
	{
		TiffPageSource tiffImage = this.GetTiffSource();
		// Page styles come straight from the source's baco for the same page number.
		return tiffImage.baco(page);
	}
}

internal sealed class TempFileStreamProvider
{
	public TempFileStreamProvider(string directory)
	{
		this.directory = directory;
	}

	public Stream CreateStream()
	{
		// With no usable directory, every stream is in memory and untracked, so DeleteTempFiles
		// has nothing to remove for it.
		if (!this.CanUseFileStorage())
		{
			return new MemoryStream();
		}
		// A new GUID per call keeps file names distinct. Each file stream is recorded so
		// DeleteTempFiles can later close and delete it.
		string text = Path.Combine(this.directory, string.Format("{0}.tmp", Guid.NewGuid()));
		FileStream fileStream = new FileStream(text, FileMode.Create, FileAccess.ReadWrite);
		this.tempFiles.Add(new TempFileStreamProvider.TempFile(fileStream, text));
		return fileStream;
	}

	public void DeleteTempFiles()
	{
		foreach (TempFileStreamProvider.TempFile tempFile in this.tempFiles)
		{
			// The stream is closed before the delete, since an open FileStream still holds its
			// file.
			tempFile.GetStream().Close();
			File.Delete(tempFile.GetPath());
		}
	}

	public bool CanUseFileStorage()
	{
		return TextUtilities.HasText(this.directory);
	}

	private readonly string directory;

	private readonly List<TempFileStreamProvider.TempFile> tempFiles = new List<TempFileStreamProvider.TempFile>();

	private sealed class TempFile
	{
		internal TempFile(FileStream stream, string path)
		{
			this.stream = stream;
			this.path = path;
		}

		public FileStream GetStream()
		{
			return this.stream;
		}

		public string GetPath()
		{
			return this.path;
		}

		private readonly FileStream stream;

		private readonly string path;
	}
}

internal sealed class FontScalingVisitor : WordVisitor
{
	public double GetFontScale()
	{
		return this.fontScale;
	}

	public void SetFontScale(double value)
	{
		this.fontScale = value;
	}

	/// <summary>
	/// Every visit scales the node's own font and returns Continue so traversal goes on. Paragraph
	/// break marks are scaled through ParagraphBreakFont.
	/// </summary>
	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		this.ScaleFont(fieldEnd.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
	{
		this.ScaleFont(fieldSeparator.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		this.ScaleFont(fieldStart.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFootnoteEnd(Footnote footnote)
	{
		this.ScaleFont(footnote.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitFormField(FormField formField)
	{
		this.ScaleFont(formField.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
	{
		this.ScaleFont(paragraph.ParagraphBreakFont);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitRun(Run run)
	{
		this.ScaleFont(run.Font);
		return VisitorAction.Continue;
	}

	public override VisitorAction VisitSpecialChar(SpecialChar specialChar)
	{
		this.ScaleFont(specialChar.Font);
		return VisitorAction.Continue;
	}

	private void ScaleFont(Font font)
	{
		// Sizes multiply in place: with scale 1.5, a 10-point run becomes 15, and a second pass
		// over the same document makes it 22.5. fontScale is 0.0 until SetFontScale is called.
		font.Size *= this.GetFontScale();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private double fontScale;
}

internal sealed class FileTypeDetector13 : FileTypeDetector7
{
	public override FileInfo Detect(Stream stream, LoadOptions loadOptions)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("document");
		}
		FileType fileType = FileTypeDetector13.DetectFileType(stream, loadOptions);
		// Unknown from the narrowing step maps to the shared UnknownFileInfo; otherwise the
		// stream's full length is reported.
		if (fileType == FileType.Unknown)
		{
			return FileTypeDetector7.UnknownFileInfo;
		}
		return new FileInfo(fileType, stream.Length, false);
	}

	private static FileType DetectFileType(Stream stream, LoadOptions loadOptions)
	{
		FileType[] array = new FileType[]
		{
			FileType.MHTML,
			FileType.HTML,
			FileType.XHTML,
			FileType.XML,
			FileType.MD
		};
		FileType fileType = new FileTypeDetector8().Detect(new NonClosingStream(stream, true), loadOptions).FileType;
		// Plain text counts as Markdown only when loadOptions asks for the Markup format. With
		// null options it stays TXT and is then rejected.
		if (fileType == FileType.TXT)
		{
			if (loadOptions != null && loadOptions.FileFormat == FileFormat.Markup)
			{
				fileType = FileType.MD;
			}
		}
		// Only MHTML, HTML, XHTML, XML and MD survive; anything else, TXT included, becomes
		// Unknown.
		if (Array.IndexOf<FileType>(array, fileType) == -1)
		{
			fileType = FileType.Unknown;
		}
		return fileType;
	}
}
