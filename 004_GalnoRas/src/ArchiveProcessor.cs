/*
 * Reads an archive from the loader's stream and renders it through one of two outputs, picked by
 * the view options. A paged listing table serves PDF, PNG and JPG options, and also other
 * ViewInfoOptions whose first custom flag is off; an HTML tree serves HTML options.
 * ApplyViewOptions needs the loaded document and the entry tree, stores the options by type, and
 * rebuilds the matching output for the chosen folder. ViewDocument, GetHtmlDocument and the save
 * methods rebuild only when AreOptionsEqual finds the new options differ from the stored ones.
 * Disposal releases both outputs, clears the options and raises Disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Aspose.Zip;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

sealed partial class ArchiveProcessor : DocumentLoader7<IArchive>, IAuxDisposable, IDisposable
{
    /// <summary>
    /// Entry tree used for the folder lookup in ApplyViewOptions and for the walk in
    /// GetAttachments. ApplyViewOptions refuses to run while it is null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TreeNode7<ZipEntryKey> archive;
    /// <summary>
    /// HTML output built by the HTML branch of ApplyViewOptions and returned by GetHtmlDocument.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlDom htmlOutputFacade;
    /// <summary>
    /// Paged listing table that supplies page counts, page sizes and the PDF, PNG and JPG saves.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private FileListingTable facade;
    /// <summary>
    /// All four typed fields come from 'as' casts of the same options object. nonSupportedOptions
    /// keeps that object only when all four casts give null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PdfViewOptions pdfViewOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PngViewOptions pngViewOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private JpgViewOptions jpgViewOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private HtmlViewOptions htmlViewOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BaseViewOptions nonSupportedOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool disposed;
    /// <summary>
    /// Backing delegate for the Disposed event, changed without locks in its accessors.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private EventHandler disposedHandler;
    private bool SupportsHtml() => htmlViewOptions != null;

    /// <summary>
    /// True for PDF, PNG or JPG options, or for unsupported options that are ViewInfoOptions with
    /// the first custom flag off. Unsupported options with that flag on get neither output.
    /// </summary>
    private bool SupportsFacade() =>
        pdfViewOptions != null || pngViewOptions != null || jpgViewOptions != null ||
        ((nonSupportedOptions as ViewInfoOptions) is var f1 && f1 != null && !f1.GetCustomFlagOne());

    /// <summary>
    /// Null when the resolved options have no ArchiveOptions, and FindFolder then receives that
    /// null.
    /// </summary>
    private string ResolveFolder() => ResolveBaseViewOptions().ArchiveOptions?.Folder;

    /// <summary>
    /// Falls back in three steps, and a null or whitespace result moves on to the next step. First
    /// comes the ArchiveOptions name, unless GetName matches FileName.Source or FileName.Empty.
    /// Next is the loaded file's name, and last is the format joined with the extension from
    /// FileType.
    /// </summary>
    private string ResolveFileName()
    {
        string fileName = null;

        if (ResolveBaseViewOptions().ArchiveOptions != null)
        {
            if (ResolveBaseViewOptions().ArchiveOptions.FileName != null &&
                    ResolveBaseViewOptions().ArchiveOptions.FileName.GetName() != FileName.Source.GetName() &&
                    ResolveBaseViewOptions().ArchiveOptions.FileName.GetName() != FileName.Empty.GetName())
            {
                fileName = ResolveBaseViewOptions().ArchiveOptions.FileName.GetName();
            }
        }

        if (string.IsNullOrWhiteSpace(fileName))
        {
            fileName = GetFileName();
        }

        if (string.IsNullOrWhiteSpace(fileName))
        {
            fileName = FileType().FileFormat + FileType().Extension;
        }

        return fileName;
    }

    /// <summary>
    /// Takes the first non-null field in the order HTML, PDF, JPG, PNG, unsupported. It throws when
    /// none is set, so callers must run after ApplyViewOptions.
    /// </summary>
    private BaseViewOptions ResolveBaseViewOptions() =>
        htmlViewOptions ?? pdfViewOptions ?? jpgViewOptions ?? pngViewOptions ??
        nonSupportedOptions ?? throw new InvalidOperationException($"No view options were loaded for the viewing this archive document");

    /// <summary>
    /// Only the stream and the password are used here; the view options are applied separately by
    /// ApplyViewOptions.
    /// </summary>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken) =>
        CreateArchive(Stream, loadOptions.Password);

    internal void ApplyViewOptions(BaseViewOptions viewOptions)
    {
        // The folder lookup below walks the entry tree, so both the document and the tree must be
        // present.
        if (GetDocument() == null || archive == null)
        {
            throw new InvalidOperationException($"This instance of '{nameof(ArchiveProcessor)}' is not properly loaded (opened)");
        }

        pdfViewOptions = viewOptions as PdfViewOptions;
        pngViewOptions = viewOptions as PngViewOptions;
        jpgViewOptions = viewOptions as JpgViewOptions;
        htmlViewOptions = viewOptions as HtmlViewOptions;

        // Cleared first so options left from an earlier call can't survive a switch to a supported
        // type.
        nonSupportedOptions = null;
        if (pdfViewOptions == null && pngViewOptions == null &&
            jpgViewOptions == null && htmlViewOptions == null)
        {
            nonSupportedOptions = viewOptions;
        }

        // The folder is resolved once, before either branch, so both outputs render the same
        // subtree.
        var archiveFolder = ArchiveHelper.FindFolder(archive, ResolveFolder());
        // The table branch takes priority and returns early, which leaves any existing HTML output
        // in place.
        if (SupportsFacade())
        {
            // The previous table is disposed before it is replaced, so repeated option changes
            // don't pile up instances.
            facade?.Dispose();
            facade =
                FileListingTable.Create(archiveFolder)
                    .Build(ResolveFileName());
            return;
        }
        if (SupportsHtml())
        {
            htmlOutputFacade?.Dispose();
            // The HTML tree also receives the base-license state and the license name from
            // LicenseLoader2.
            htmlOutputFacade = TreeExport.BuildTree(archiveFolder, ResolveFileName(), LicenseLoader2.HasBaseLicense(), LicenseLoader2.GetLicenseName());
        }
    }

    public override void ViewDocument(BaseViewOptions viewOptions)
    {
        if (viewOptions == null) throw new ArgumentNullException(nameof(viewOptions));

        // Because && binds tighter than ||, the five null checks form one group. When nothing has
        // been applied yet, that group is true and ResolveBaseViewOptions is never called, so it
        // can't throw here.
        if (htmlViewOptions == null &&
                pdfViewOptions == null && pngViewOptions == null &&
                    jpgViewOptions == null && nonSupportedOptions == null ||
            !AreOptionsEqual(ResolveBaseViewOptions(), viewOptions))
        {
            ApplyViewOptions(viewOptions);
        }

        base.ViewDocument(viewOptions);
    }

    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        // Case-insensitive set, so folder paths that differ only in case count once.
        var files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        var archiveEntries = ArchiveHelper.ToListItems(ArchiveHelper.GetEntries(GetDocument()), false);
        // Add all folder paths to HashSet to remove possible duplicates
        foreach (var entry in archiveEntries)
        {
            if (entry.IsRoot())
            {
                continue;
            }
            // Folders add their own path.
            if (entry.IsFolder())
            {
                files.Add(entry.GetEntryName().PathText());
                continue;
            }

            // Entries flagged IsEncrypted above level 1 add the path of GetAncestor(1); at level 1
            // they add nothing, and other files add nothing either.
            if (entry.IsEncrypted() && entry.GetEntryName().Level() > 1)
            {
                files.Add(entry.GetEntryName().GetAncestor(1).PathText());
            }
        }

        // Create a list of folder paths that are not duplicated
        var viewableFiles = new List<string>(files);
        // With the first custom flag set, the result is one page and facade is never read.
        if (ResolveBaseViewOptions().GetCustomFlagOne())
        {
            return new ArchiveViewInfo(FileType(), new List<Page>(1) { new Page(1, true) }, viewableFiles);
        }

        // One Page per table page, numbered from 1; point sizes are converted to pixels and
        // truncated by the int cast.
        var pages = new List<Page>(facade.GetDocument().PageCount);
        for (int index = 0; index < facade.GetDocument().PageCount; ++index)
        {
            var pageInfo = facade.GetDocument().GetPageInfo(index);
            var viewable = new Page(index + 1, true, (int) ZenbeMex.ConvertUtil.PointToPixel(pageInfo.WidthInPoints), (int) ZenbeMex.ConvertUtil.PointToPixel(pageInfo.HeightInPoints));
            pages.Add(viewable);
        }

        return new ArchiveViewInfo(FileType(), pages, viewableFiles);
    }

    /// <summary>
    /// One page when no table exists or the current options don't use it; otherwise the table's
    /// page count.
    /// </summary>
    protected override int GetPageCount() => facade == null ? 1 : !SupportsFacade() ? 1 : facade.GetDocument().PageCount;

    /// <summary>
    /// Lists entries flagged IsEncrypted, walking the tree depth-first and forward from the root.
    /// Path text serves as both id and full path, the leaf name as the file name and the source of
    /// the guessed file type.
    /// </summary>
    public override List<Attachment> GetAttachments(CancellationToken cancellationToken)
    {
        GetLogger().Trace("Reading files list from archive");
        var res = new List<Attachment>();

        var nodes = archive.TraverseFromRoot(TraversalOrder.DepthFirst, SearchDirection.Forward);
        // Cancellation is checked once before the loop, not for each entry.
        CancellationHelper.ThrowIfCancellationRequested(cancellationToken, GetLogger());
        foreach (var entry in nodes)
        {
            if (entry.GetValue().IsEncrypted())
            {
                var item = new Attachment(entry.GetValue().GetEntryName().PathText(), entry.GetValue().GetEntryName().LeafName(), entry.GetValue().GetEntryName().PathText(), GalnoRas.Viewer.FileType.FromFilePath(entry.GetValue().GetEntryName().LeafName()), (long) entry.GetValue().GetSize());
                res.Add(item);
            }
        }

        return res;
    }

    /// <summary>
    /// Returns Empty on success and a message when nothing matches. The id is parsed as a
    /// ResourcePath2 and compared by Equals with entry names. Only the first flagged entry that has
    /// an archive entry is extracted.
    /// </summary>
    public override OptionalString LoadStream(string id, Stream outputStream, CancellationToken cancellationToken)
    {
        StreamGuard.ValidateWritableStream(outputStream);
        GetLogger().Trace("Saving file " + id);

        var idPath = new ResourcePath2(id, false);

        var entries = ArchiveHelper.ToListItems(ArchiveHelper.GetEntries(GetDocument()), true);

        CancellationHelper.ThrowIfCancellationRequested(cancellationToken, GetLogger());

        foreach (var entry in entries)
        {
            if (entry.IsEncrypted() && entry.GetArchiveEntry() != null && entry.GetEntryName().Equals(idPath))
            {
                entry.GetArchiveEntry().Extract(outputStream);
                return OptionalString.Empty();
            }
        }

        return OptionalString.Of($"File with ID '{id}' was not found");
    }

    /// <summary>
    /// Throws when the processor is disposed or no HTML output exists, for example when only table
    /// options have been applied. Otherwise it rebuilds first if the options differ.
    /// </summary>
    internal HtmlDom GetHtmlDocument(HtmlViewOptions viewOptions)
    {
        if (IsDisposed)
        {
            throw new ObjectDisposedException(nameof(ArchiveProcessor));
        }

        if (htmlOutputFacade == null)
        {
            throw new InvalidOperationException($"This {nameof(ArchiveProcessor)} is not intended for generating HTML output");
        }

        if (!AreOptionsEqual(htmlViewOptions, viewOptions))
        {
            ApplyViewOptions(viewOptions);
        }

        return htmlOutputFacade;
    }

    internal void SavePdfPages(int[] pageNumbers, Stream outputStream, PdfViewOptions viewOptions)
    {
        StreamGuard.ValidateWritableStream(outputStream);

        if (!AreOptionsEqual(pdfViewOptions, viewOptions))
        {
            ApplyViewOptions(viewOptions);
        }

        // Callers give 1-based page numbers, while PageSet here receives 0-based ones; for
        // example, {1, 3} becomes {0, 2}.
        var adjustedPageNumbers = new int[pageNumbers.Length];
        for (int i = 0; i < pageNumbers.Length; i++)
        {
            adjustedPageNumbers[i] = pageNumbers[i] - 1;
        }

        var pdfSaveOptions = new ZenbeMex.Saving.PdfSaveOptions
        {
            PageSet = new ZenbeMex.Saving.PageSet(adjustedPageNumbers)
        };

        facade.GetDocument().Save(outputStream, pdfSaveOptions);
    }

    internal void SavePngPage(int pageNumber, Stream outputStream, PngViewOptions viewOptions)
    {
        StreamGuard.ValidateWritableStream(outputStream);

        if (!AreOptionsEqual(pngViewOptions, viewOptions))
        {
            ApplyViewOptions(viewOptions);
        }

        // Rendered at a fixed resolution of 300, with pageNumber passed to PageSet as given.
        var imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png)
        {
            Resolution = 300f,
            PageSet = new ZenbeMex.Saving.PageSet(pageNumber)
        };

        facade.GetDocument().Save(outputStream, imageSaveOptions);
    }

    internal void SaveJpgPage(int pageNumber, Stream outputStream, JpgViewOptions viewOptions)
    {
        StreamGuard.ValidateWritableStream(outputStream);

        if (!AreOptionsEqual(jpgViewOptions, viewOptions))
        {
            ApplyViewOptions(viewOptions);
        }

        // Same fixed resolution as the PNG save; the requested quality is cast to int for
        // JpegQuality.
        var imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Jpeg)
        {
            Resolution = 300f,
            JpegQuality = (int) viewOptions.Quality,
            PageSet = new ZenbeMex.Saving.PageSet(pageNumber)
        };

        facade.GetDocument().Save(outputStream, imageSaveOptions);
    }

    /// <summary>
    /// Options count as equal when they are the same reference, or share a runtime type, custom
    /// flags one, two, three and five, and ArchiveOptions. Inside ArchiveOptions, the folder is
    /// compared ignoring case and the file name by GetName ordinally. A shared ArchiveOptions or
    /// FileName reference returns true early; a null on only one side returns false.
    /// </summary>
    private static bool AreOptionsEqual(BaseViewOptions options1, BaseViewOptions options2)
    {
        if (ReferenceEquals(options1, options2))
        {
            return true;
        }

        if (options1 == null || options2 == null)
        {
            return false;
        }

        if (options1.GetType() != options2.GetType())
        {
            return false;
        }

        if (options1.GetCustomFlagOne() != options2.GetCustomFlagOne() ||
            options1.GetCustomFlagFive() != options2.GetCustomFlagFive() ||
            options1.GetCustomFlagTwo() != options2.GetCustomFlagTwo() ||
            options1.GetCustomFlagThree() != options2.GetCustomFlagThree())
        {
            return false;
        }

        if (ReferenceEquals(options1.ArchiveOptions, options2.ArchiveOptions))
        {
            return true;
        }

        if (options1.ArchiveOptions == null || options2.ArchiveOptions == null)
        {
            return false;
        }

        if (!string.Equals(options1.ArchiveOptions.Folder, options2.ArchiveOptions.Folder, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (ReferenceEquals(options1.ArchiveOptions.FileName, options2.ArchiveOptions.FileName))
        {
            return true;
        }

        if (options1.ArchiveOptions.FileName == null || options2.ArchiveOptions.FileName == null)
        {
            return false;
        }

        if (!string.Equals(options1.ArchiveOptions.FileName.GetName(), options2.ArchiveOptions.FileName.GetName(), StringComparison.Ordinal))
        {
            return false;
        }

        return true;
    }

    public bool IsDisposed => disposed;

    public event EventHandler Disposed
    {
        add
        {
            // Lock-free add: Combine is retried until no other thread has swapped the delegate
            // between the read and CompareExchange.
            var current = disposedHandler;
            while (true)
            {
                var previous = current;
                var updated = (EventHandler) Delegate.Combine(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref disposedHandler, updated, previous);
                if (ReferenceEquals(current, previous))
                {
                    break;
                }
            }
        }
        remove
        {
            // Same retry loop as add, using Delegate.Remove.
            var current = disposedHandler;
            while (true)
            {
                var previous = current;
                var updated = (EventHandler) Delegate.Remove(previous, value);
                current = System.Threading.Interlocked.CompareExchange(ref disposedHandler, updated, previous);
                if (ReferenceEquals(current, previous))
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Does work only for explicit disposal, and only the first time. Handlers run before disposed
    /// is set, so IsDisposed still reads false inside them.
    /// </summary>
    protected override void DisposeResources(bool disposing)
    {
        if (!disposing)
        {
            return;
        }

        if (disposed)
        {
            return;
        }

        if (facade != null)
        {
            facade.Dispose();
            facade = null;
        }

        if (htmlOutputFacade != null)
        {
            htmlOutputFacade.Dispose();
            htmlOutputFacade = null;
        }

        htmlViewOptions = null;
        jpgViewOptions = null;
        pngViewOptions = null;
        pdfViewOptions = null;

        disposedHandler?.Invoke(this, EventArgs.Empty);
        disposed = true;

        base.DisposeResources(disposing);
    }
}
