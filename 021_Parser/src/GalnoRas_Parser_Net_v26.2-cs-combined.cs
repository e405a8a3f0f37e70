/*
 * Turns the pages of a loaded DraneZo document into parser data areas, and adds a few supporting
 * types. PageContentExtractor walks one page or every page and gathers text fragments, image
 * placements or URI link annotations. It converts their rectangles with PdfLoader.ConvertRectangle
 * and keeps only those that DocumentUtilities.IsHorizontallyAligned accepts for the given bounds,
 * then splits text character by character into styled runs. Singleton creates one shared instance
 * per type on first use, and ArchiveFileInfoDetector reports file type, length and encryption
 * state for ZIP, 7z and RAR streams. AreaCollection keeps RenderSettings sorted, and
 * ByteBufferStream sets up a stream over a byte array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Pulls text, image and hyperlink areas from the document it was built with, one page at a time,
/// filtered by the caller's PlacedBounds.
/// </summary>
internal sealed class PageContentExtractor
{
    private readonly DraneZo.Document document;

    public PageContentExtractor(DraneZo.Document document)
    {
        this.document = document;
    }

    /// <summary>
    /// A null pageIndex means every page from 0 to Count - 1 inclusive; a value restricts the work
    /// to that single zero-based page. For an empty document lastPage is -1, so the loop never runs
    /// and an empty list comes back.
    /// </summary>
    public IList<GalnoRas.Parser.Data.PageTextArea> GetTextAreas(int? pageIndex, PlacedBounds bounds)
    {
        List<GalnoRas.Parser.Data.PageTextArea> areas = new List<GalnoRas.Parser.Data.PageTextArea>();
        int firstPage = !pageIndex.HasValue ? 0 : pageIndex.Value;
        int lastPage = !pageIndex.HasValue ? this.document.Pages.Count - 1 : pageIndex.Value;
        for (int index = firstPage; index <= lastPage; index++)
        {
            areas.AddRange(this.GetPageTextAreas(index, bounds));
        }
        return areas;
    }

    public IList<GalnoRas.Parser.Data.PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds bounds)
    {
        List<GalnoRas.Parser.Data.PageImageArea> areas = new List<GalnoRas.Parser.Data.PageImageArea>();
        int firstPage = !pageIndex.HasValue ? 0 : pageIndex.Value;
        int lastPage = !pageIndex.HasValue ? this.document.Pages.Count - 1 : pageIndex.Value;
        for (int index = firstPage; index <= lastPage; index++)
        {
            areas.AddRange(this.GetPageImageAreas(index, bounds));
        }
        return areas;
    }

    public IList<GalnoRas.Parser.Data.PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds bounds)
    {
        List<GalnoRas.Parser.Data.PageHyperlinkArea> areas = new List<GalnoRas.Parser.Data.PageHyperlinkArea>();
        // Covers the same page range as GetTextAreas, but through IntRangeEnumerator, whose
        // Current is a nullable int.
        IntRangeEnumerator range = new IntRangeEnumerator(pageIndex.HasValue ? pageIndex.Value : 0, pageIndex.HasValue ? pageIndex.Value : this.document.Pages.Count - 1);
        while (range.MoveNext())
        {
            int? current = range.Current;
            // The zero-based index gets one added before indexing Pages, which matches the Number
            // - 1 conversion used for the data Page below.
            DraneZo.Page pdfPage = this.document.Pages[current.Value + 1];
            DraneZo.Rectangle pageRect = pdfPage.GetPageRect(true);
            GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(pdfPage.Number - 1, new GalnoRas.Parser.Data.Size(pageRect.Width, pageRect.Height));
            // Only link annotations whose action is a GoToURIAction are kept. Other annotations
            // and other link actions are passed over without error.
            foreach (DraneZo.Annotations.Annotation annotation in pdfPage.Annotations)
            {
                DraneZo.Annotations.LinkAnnotation link = annotation as DraneZo.Annotations.LinkAnnotation;
                if (link != null)
                {
                    DraneZo.Annotations.GoToURIAction action = link.Action as DraneZo.Annotations.GoToURIAction;
                    if (action != null)
                    {
                        GalnoRas.Parser.Data.Rectangle rectangle = PdfLoader.ConvertRectangle(link.Rect, pdfPage.GetPageRect(true).Height, link.Rect.Height);
                        if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
                        {
                            // The link's visible text is read by running a TextAbsorber limited to
                            // the link rectangle, so each kept link costs one extra pass over the
                            // page.
                            DraneZo.Text.TextAbsorber absorber = new DraneZo.Text.TextAbsorber();
                            absorber.TextSearchOptions.LimitToPageBounds = true;
                            absorber.TextSearchOptions.Rectangle = link.Rect;
                            pdfPage.Accept(absorber);
                            areas.Add(new GalnoRas.Parser.Data.PageHyperlinkArea(absorber.Text, action.URI, page, rectangle));
                        }
                    }
                }
            }
        }
        return areas;
    }

    private IList<GalnoRas.Parser.Data.PageTextArea> GetPageTextAreas(int pageIndex, PlacedBounds bounds)
    {
        // Phrase and search options are set only when bounds is a RegionSearchOptions. Otherwise
        // the absorber keeps its defaults.
        RegionSearchOptions searchOptions = bounds as RegionSearchOptions;
        DraneZo.Text.TextFragmentAbsorber absorber = new DraneZo.Text.TextFragmentAbsorber();
        if (searchOptions != null)
        {
            DraneZo.Text.TextSearchOptions textSearchOptions = new DraneZo.Text.TextSearchOptions(true);
            absorber.TextSearchOptions = textSearchOptions;
            // The search is confined to page bounds only when the bounds object actually supplies
            // a rectangle.
            absorber.TextSearchOptions.LimitToPageBounds = bounds.GetBounds() != null;
            // When case is ignored or the query is empty, the query is used unchanged. Otherwise a
            // fixed resource string is put in front of the query before it becomes the phrase.
            absorber.Phrase = searchOptions.GetIgnoreCase() || string.IsNullOrEmpty(searchOptions.GetQuery()) ? searchOptions.GetQuery() : ResourceStrings.GetString(844078880) + searchOptions.GetQuery();
        }
        this.document.Pages[pageIndex + 1].Accept(absorber);
        return this.CollectTextAreas(pageIndex, absorber, bounds);
    }

    private IList<GalnoRas.Parser.Data.PageTextArea> CollectTextAreas(int pageIndex, DraneZo.Text.TextFragmentAbsorber absorber, PlacedBounds bounds)
    {
        List<GalnoRas.Parser.Data.PageTextArea> areas = new List<GalnoRas.Parser.Data.PageTextArea>();
        // The data Page is built lazily from the first fragment's page rectangle. It stays null if
        // the absorber found no fragments.
        GalnoRas.Parser.Data.Page page = null;
        foreach (DraneZo.Text.TextFragment fragment in absorber.TextFragments)
        {
            if (page == null)
            {
                DraneZo.Rectangle pageRect = fragment.Page.GetPageRect(true);
                page = new GalnoRas.Parser.Data.Page(pageIndex, new GalnoRas.Parser.Data.Size(pageRect.Width, pageRect.Height));
            }
            List<GalnoRas.Parser.Data.PageTextArea> fragmentAreas = new List<GalnoRas.Parser.Data.PageTextArea>();
            foreach (DraneZo.Text.TextSegment segment in fragment.Segments)
            {
                // Without bounds, segments that are blank after trimming are dropped. With bounds,
                // every segment is split, including whitespace.
                if (bounds != null || segment.Text.Trim().Length != 0)
                {
                    fragmentAreas.AddRange(this.SplitSegment(segment, page, bounds));
                }
            }
            // Each fragment that yields at least one run becomes one grouping PageTextArea holding
            // its runs, so empty fragments leave no trace.
            if (fragmentAreas.Count > 0)
            {
                GalnoRas.Parser.Data.PageTextArea fragmentArea = new GalnoRas.Parser.Data.PageTextArea(fragmentAreas, page);
                areas.Add(fragmentArea);
            }
        }
        // Regrouping runs over the finished list, after every fragment has been collected.
        if (DocumentUtilities.CanSkipByNoSpace(bounds as RegionSearchOptions))
        {
            DocumentUtilities.RegroupTextAreas(areas);
        }
        return areas;
    }

    private List<GalnoRas.Parser.Data.PageTextArea> SplitSegment(DraneZo.Text.TextSegment segment, GalnoRas.Parser.Data.Page page, PlacedBounds bounds)
    {
        GalnoRas.Parser.Data.Rectangle areaRect;
        string areaText;
        GalnoRas.Parser.Data.Rectangle charRect;
        GalnoRas.Parser.Data.TextStyle areaStyle;
        string charText;
        GalnoRas.Parser.Data.TextStyle charStyle;
        List<GalnoRas.Parser.Data.PageTextArea> areas = new List<GalnoRas.Parser.Data.PageTextArea>();
        int charIndex;
        // Computes one baseline per segment, shared by every run cut from it. For example, page
        // height 800, LLY 100 and YIndent 102 give 800 - 200 + 102 = 702.
        double baseline = page.Size.Height - 2d * segment.Rectangle.LLY + segment.BaselinePosition.YIndent;
        areaRect = null;
        areaText = null;
        areaStyle = null;
        charIndex = -1;
        foreach (DraneZo.Text.CharInfo charInfo in segment.Characters)
        {
            charIndex++;
            charRect = PdfLoader.ConvertRectangle(charInfo.Rectangle, page.Size.Height, charInfo.Rectangle.Height);
            // Characters outside the bounds are skipped. They still advance charIndex, so
            // Substring stays in step with segment.Text.
            if (DocumentUtilities.IsHorizontallyAligned(charRect, bounds))
            {
                charText = segment.Text.Substring(charIndex, 1);
                // When CanSkipByFlag holds, the style is null, and the style comparison below
                // never splits a run.
                charStyle = DocumentUtilities.CanSkipByFlag(bounds as RegionSearchOptions) ? null : this.CreateTextStyle(segment);
                if (areaRect == null)
                {
                    areaRect = charRect;
                    areaText = charText;
                    areaStyle = charStyle;
                }
                else if (Math.Abs(charRect.Left - areaRect.Right) > areaRect.Size.Height / 3d || charStyle != null && !charStyle.Equals(areaStyle))
                {
                    // A new run starts when the gap between the character's left edge and the
                    // current run's right edge exceeds a third of the run's height, or when a
                    // computed style differs. For example, with a height of 12 the limit is 4, so
                    // a left of 105 against a right of 100 splits.
                    areas.Add(new GalnoRas.Parser.Data.PageTextArea(areaText, new double?(baseline), areaStyle, page, areaRect));
                    areaRect = charRect;
                    areaText = charText;
                    areaStyle = charStyle;
                }
                else
                {
                    // A character left of the run is put in front of the text. The width grows by
                    // the character's width rather than by the spanned distance, and Top and
                    // Height stay those of the run's first character.
                    areaText = charRect.Left < areaRect.Left ? charText + areaText : areaText + charText;
                    areaRect = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(Math.Min(charRect.Left, areaRect.Left), areaRect.Top), new GalnoRas.Parser.Data.Size(areaRect.Size.Width + charRect.Size.Width, areaRect.Size.Height));
                }
            }
        }
        // The last open run is flushed here, because the loop only emits a run when the next one
        // starts.
        if (areaRect != null)
        {
            areas.Add(new GalnoRas.Parser.Data.PageTextArea(areaText, new double?(baseline), areaStyle, page, areaRect));
        }
        return areas;
    }

    private GalnoRas.Parser.Data.TextStyle CreateTextStyle(DraneZo.Text.TextSegment segment)
    {
        DraneZo.Text.TextState state = segment.TextState;
        // The upper-cased name is used only for the two substring checks that set the style's two
        // flags. The style itself receives the font name in its original case.
        string fontName = state.Font.FontName.ToUpperInvariant();
        return new GalnoRas.Parser.Data.TextStyle(string.Empty, state.Font.FontName, state.FontSize, fontName.Contains(ResourceStrings.GetString(844079061)), fontName.Contains(ResourceStrings.GetString(844079070)));
    }

    private IList<GalnoRas.Parser.Data.PageImageArea> GetPageImageAreas(int pageIndex, PlacedBounds bounds)
    {
        DraneZo.Page pdfPage;
        MemoryStream imageStream;
        List<GalnoRas.Parser.Data.PageImageArea> areas = new List<GalnoRas.Parser.Data.PageImageArea>();
        pdfPage = this.document.Pages[pageIndex + 1];
        // Page size comes from pdfPage.Rect here, whereas text and hyperlinks use
        // GetPageRect(true).
        GalnoRas.Parser.Data.Page page = new GalnoRas.Parser.Data.Page(pageIndex, new GalnoRas.Parser.Data.Size(pdfPage.Rect.Width, pdfPage.Rect.Height));
        DraneZo.ImagePlacementAbsorber absorber = new DraneZo.ImagePlacementAbsorber();
        pdfPage.Accept(absorber);
        foreach (DraneZo.ImagePlacement placement in absorber.ImagePlacements)
        {
            GalnoRas.Parser.Data.Rectangle rectangle = PdfLoader.ConvertRectangle(placement.Rectangle, page.Size.Height, 0d);
            if (DocumentUtilities.IsHorizontallyAligned(rectangle, bounds))
            {
                // Each image is saved into its own MemoryStream and tagged as JPEG. The stream is
                // disposed in finally once the area is built, or after a failed save or
                // construction.
                imageStream = new MemoryStream();
                try
                {
                    placement.Image.Save(imageStream);
                    areas.Add(new GalnoRas.Parser.Data.PageImageArea(imageStream, GalnoRas.Parser.Options.FileType.JPEG, placement.Rotation, page, rectangle));
                }
                finally
                {
                    imageStream.Dispose();
                }
            }
        }
        return areas;
    }
}

/// <summary>
/// Hands out one shared T per closed generic type, created through T's public parameterless
/// constructor, which the new() constraint guarantees.
/// </summary>
internal class Singleton<T> where T : class, new()
{
    public static T GetInstance()
    {
        return Singleton<T>.InstanceHolder.Instance;
    }

    /// <summary>
    /// The nested holder defers creation until GetInstance first touches it. The runtime runs its
    /// static constructor once, even under concurrent first calls.
    /// </summary>
    protected sealed class InstanceHolder
    {
        internal static readonly T Instance;

        static InstanceHolder()
        {
            Singleton<T>.InstanceHolder.Instance = Activator.CreateInstance<T>();
        }
    }
}

/// <summary>
/// Stream.Length is read for every known type, so a non-seekable stream throws here. Types other
/// than ZIP, 7z and RAR are always reported as unencrypted.
/// </summary>
internal sealed class ArchiveFileInfoDetector : FileSignatureDetector
{
    public override GalnoRas.Parser.Options.FileInfo GetFileInfo(Stream stream, GalnoRas.Parser.Options.LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844098230));
        }
        GalnoRas.Parser.Options.FileType fileType = DetectFileType(stream);
        if (fileType == GalnoRas.Parser.Options.FileType.Unknown)
        {
            // An unknown type returns the shared UnknownFileInfo without reading the length.
            return FileSignatureDetector.UnknownFileInfo;
        }
        if (fileType == GalnoRas.Parser.Options.FileType.ZIP)
        {
            // The encryption probe reads through a NonClosingStream wrapper rather than the
            // caller's stream directly.
            bool isZipEncrypted = ZipContainer.IsEncryptedArchive(new NonClosingStream(stream, true));
            return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.ZIP, stream.Length, isZipEncrypted);
        }
        if (fileType == GalnoRas.Parser.Options.FileType.SEVENZ)
        {
            bool isSevenZipEncrypted = SevenZipContainer.IsEncryptedArchive(new NonClosingStream(stream, true));
            return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.SEVENZ, stream.Length, isSevenZipEncrypted);
        }
        if (fileType == GalnoRas.Parser.Options.FileType.RAR)
        {
            bool isRarEncrypted = RarArchiveContainer.IsEncryptedRar(new NonClosingStream(stream, true));
            return new GalnoRas.Parser.Options.FileInfo(GalnoRas.Parser.Options.FileType.RAR, stream.Length, isRarEncrypted);
        }
        return new GalnoRas.Parser.Options.FileInfo(fileType, stream.Length, false);
    }
}

/// <summary>
/// Holds RenderSettings regions at a start offset and an optional end offset, kept sorted by
/// SortKeyComparer after every change.
/// </summary>
internal sealed class AreaCollection : IEnumerable<RenderSettings>, IEnumerable
{
    private readonly int startOffset;
    private readonly int? endOffset;
    private readonly List<RenderSettings> items;

    public AreaCollection(int startOffset, IEnumerable<RenderSettings> items, int? endOffset)
    {
        if (startOffset < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844074779));
        }
        this.startOffset = startOffset;
        this.endOffset = endOffset;
        // Items given to the constructor are copied as supplied and sorted, without the overlap
        // replacement that Add and AddRange apply.
        this.items = items == null ? new List<RenderSettings>() : new List<RenderSettings>(items);
        this.SortItems();
    }

    public int GetStartOffset()
    {
        return this.startOffset;
    }

    public int? GetEndOffset()
    {
        return this.endOffset;
    }

    public int GetItemCount()
    {
        return this.items.Count;
    }

    public RenderSettings this[int index]
    {
        get
        {
            return this.items[index];
        }
    }

    public void Add(RenderSettings item)
    {
        this.AddItem(item);
        this.SortItems();
    }

    public void AddRange(IEnumerable<RenderSettings> items)
    {
        if (items == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074764));
        }
        foreach (RenderSettings item in items)
        {
            this.AddItem(item);
        }
        this.SortItems();
    }

    /// <summary>
    /// Hit tests are half-open: an item at offset 10 with width 5 contains x from 10 to 14 but not
    /// 15, and the same holds for y. The first match in sorted order wins.
    /// </summary>
    public RenderSettings FindAt(int x, int y)
    {
        foreach (RenderSettings item in this.items)
        {
            bool insideX = item.GetOffsetX() > x ? false : x < item.GetOffsetX() + item.GetWidth();
            bool insideY = item.GetOffsetY() <= y && y < item.GetOffsetY() + item.GetHeight();
            if (insideX & insideY)
            {
                return item;
            }
        }
        return null;
    }

    public bool Contains(int x, int y)
    {
        foreach (RenderSettings item in this.items)
        {
            bool insideX = item.GetOffsetX() > x ? false : x < item.GetOffsetX() + item.GetWidth();
            bool insideY = item.GetOffsetY() <= y && y < item.GetOffsetY() + item.GetHeight();
            if (insideX & insideY)
            {
                return true;
            }
        }
        return false;
    }

    public IEnumerator<RenderSettings> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    private void AddItem(RenderSettings item)
    {
        if (item == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074801));
        }
        this.RemoveOverlapping(item);
        this.items.Add(item);
    }

    /// <summary>
    /// Only the first item whose area holds the new item's top-left corner is removed. Items it
    /// merely overlaps elsewhere stay in place.
    /// </summary>
    private void RemoveOverlapping(RenderSettings item)
    {
        RenderSettings existing = this.FindAt(item.GetOffsetX(), item.GetOffsetY());
        if (existing != null)
        {
            this.items.Remove(existing);
        }
    }

    private void SortItems()
    {
        this.items.Sort(SortKeyComparer.Instance);
    }
}

internal sealed class ByteBufferStream : ByteStreamBase, IDisposable
{
    /// <summary>
    /// In the windowed constructor, position, length and capacity are absolute offsets into buffer,
    /// with origin marking where the readable window starts.
    /// </summary>
    private byte[] buffer;
    private int origin;
    private int position;
    private int length;
    private int capacity;
    private bool expandable;
    private bool writable;
    private bool isOpen;
    /// <summary>
    /// No constructor here sets exposable, so it starts false.
    /// </summary>
    private bool exposable;

    /// <summary>
    /// Creates an empty, growable, writable buffer of the given size with length and position at 0.
    /// </summary>
    public ByteBufferStream(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        this.buffer = new byte[capacity];
        this.capacity = capacity;
        this.expandable = true;
        this.writable = true;
        this.origin = 0;
        this.isOpen = true;
    }

    /// <summary>
    /// Wraps the whole array, so length equals its size. expandable stays false, meaning the
    /// wrapped array is never replaced by a larger one.
    /// </summary>
    public ByteBufferStream(byte[] buffer, bool writable)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }
        this.buffer = buffer;
        this.capacity = buffer.Length;
        this.length = buffer.Length;
        this.writable = writable;
        this.origin = 0;
        this.isOpen = true;
    }

    public ByteBufferStream(byte[] buffer, int index, int count, bool writable)
    {
        if (buffer == null)
        {
            throw new ArgumentNullException();
        }
        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        // This check is written as a subtraction so index + count cannot overflow. For example, a
        // 16-byte buffer with index 4 and count 13 gives 12 < 13 and throws.
        if (buffer.Length - index < count)
        {
            throw new ArgumentException();
        }
        this.buffer = buffer;
        // With index 4 and count 10, origin and position start at 4 while length and capacity both
        // become 14.
        this.position = index;
        this.origin = index;
        this.capacity = index + count;
        this.length = index + count;
        this.writable = writable;
        this.expandable = false;
        this.isOpen = true;
    }
}
