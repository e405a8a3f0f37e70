using GalnoRas.Comparison;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed partial class ComparisonResultWriter : ComparisonResultBase, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<IDocumentRenderer> renderers;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly CompareOptions compareOptions;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ICompareSession sourceSession;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly ICompareSession targetSession;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PageWriter2 pageWriter;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ChangeMetadata[] changes;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Dictionary<IChangeTypeHolder2, ChangeType> originalStates;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int changeIndex;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<int> pageIndexes = new List<int>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<SortedDictionary<int, ChangeEntry>> sourceEntries = new List<SortedDictionary<int, ChangeEntry>>();
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<SortedDictionary<int, ChangeEntry>> targetEntries = new List<SortedDictionary<int, ChangeEntry>>();
    /// <summary>
    /// Only A0 to A6 have a PDF page size here, while paperDimensions below also lists A7 and A8.
    /// Those dimensions are in points, height first, so A4 is 842 by 595.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<PaperSize, DraneZo.PageSize> pdfPageSizes = new Dictionary<PaperSize, DraneZo.PageSize>
    {
        { PaperSize.A0, DraneZo.PageSize.A0 },
        { PaperSize.A1, DraneZo.PageSize.A1 },
        { PaperSize.A2, DraneZo.PageSize.A2 },
        { PaperSize.A3, DraneZo.PageSize.A3 },
        { PaperSize.A4, DraneZo.PageSize.A4 },
        { PaperSize.A5, DraneZo.PageSize.A5 },
        { PaperSize.A6, DraneZo.PageSize.A6 }
    };

    // Size of PaperSizes
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<PaperSize, PageDimensions2> paperDimensions = new Dictionary<PaperSize, PageDimensions2>
    {
        { PaperSize.A0, new PageDimensions2(3370d, 2384d)},
        { PaperSize.A1, new PageDimensions2(2384d, 1684d)},
        { PaperSize.A2, new PageDimensions2(1684d, 1191d)},
        { PaperSize.A3, new PageDimensions2(1191d, 842d)},
        { PaperSize.A4, new PageDimensions2(842d, 595d)},
        { PaperSize.A5, new PageDimensions2(595d, 420d)},
        { PaperSize.A6, new PageDimensions2(420d, 298d)},
        { PaperSize.A7, new PageDimensions2(298d, 210d)},
        { PaperSize.A8, new PageDimensions2(210d, 147d)}
    };

    /// <summary>
    /// Creates the comparison result writer
    /// </summary>
    /// <param name="renderers">renderers</param>
    /// <param name="compareOptions">compareOptions</param>
    /// <param name="sourceSession">session of first document</param>
    /// <param name="targetSession">session of second document</param>
    internal ComparisonResultWriter(List<IDocumentRenderer> renderers, CompareOptions compareOptions, ICompareSession sourceSession, ICompareSession targetSession)
    {
        this.sourceSession = sourceSession;
        this.targetSession = targetSession;
        this.renderers = renderers;
        this.compareOptions = compareOptions;
        changeIndex = 0;
        // One source map and one target map per renderer, so index j in both lists matches
        // renderers[j] as it stood at construction.
        for (int j = 0; j < this.renderers.Count; j++)
        {
            targetEntries.Add(new SortedDictionary<int, ChangeEntry>());
            sourceEntries.Add(new SortedDictionary<int, ChangeEntry>());
        }
    }

    /// <summary>
    ///  Saves document
    /// </summary>
    /// <param name="outputStream"><see cref="Stream"/>.</param>        
    /// <param name="firstDocument"><see cref="Document"/>.</param>
    /// <param name="secondDocument"><see cref="Document"/>.</param>
    /// <param name="saveOptions">.</param>
    public override void SaveDocument(Stream outputStream, Document firstDocument, Document secondDocument, SaveOptions saveOptions)
    {
        //FileStream of output
        FileStream outFile = null;

        //Flag for replaced output stream
        bool fileNameChanged = false;
        // With a null stream nothing is written, but FolderPath is still handled and original
        // states are still restored.
        if (outputStream != null)
        {
            if (compareOptions.GenerateSummaryPage)
            {
                // Only a FileStream has a file name whose extension can be checked.
                if (outputStream is FileStream)
                {
                    outFile = outputStream as FileStream;

                    // Generate Summary Page
                    pageWriter = augl();
                    EqualityProbe.CheckEquality(pageWriter, true);

                    // The comparison ignores case, so a name ending in ".PDF" is also written
                    // directly.
                    if (string.Equals(Path.GetExtension(outFile.Name), ".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        pageWriter.__n13ecec75181044ac179e9d0e(outputStream);
                    }
                    else
                    {
                        // The caller's stream is closed and its file deleted before augj opens the
                        // replacement. The caller's stream cannot be used after this.
                        fileNameChanged = true;

                        string outPath = Path.GetFullPath(outFile.Name);

                        outputStream.Close();

                        File.Delete(outPath);

                        outputStream = augj(outPath, ".pdf");
                        pageWriter.__n13ecec75181044ac179e9d0e(outputStream);
                    }
                }
                else
                {
                    pageWriter = augl();
                    pageWriter.__n13ecec75181044ac179e9d0e(outputStream);
                }
            }
            else
            {
                augj(ref outputStream);
            }
        }

        // saveOptions is dereferenced even when outputStream is null, so it must not be null.
        if (saveOptions.FolderPath != null)
        {
            augj(saveOptions.FolderPath);
        }

        // Only the replacement stream opened above is closed here. A stream supplied by the caller
        // stays open.
        if (fileNameChanged)
        {
            outputStream.Close();
        }

        //Restore original state of document 
        if (originalStates != null)
        {
            // originalStates is non-null only after UpdateChanges ran with SaveOriginalState set.
            augk();
        }
    }

    /// <summary>
    /// Gets <see cref="Stream"/> with first page
    /// </summary>        
    /// <returns><see cref="Stream"/>.</returns>
    public override Stream GetStream()
    {
        var stream = new MemoryStream();
        // pages[0] throws if augj returns no pages. Every page is disposed once the first has been
        // encoded.
        Bitmap[] pages = augj();
        pages[0].Save(stream, ImageFormat.Png);
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].Dispose();
        }

        // Rewound so the caller reads the PNG from the start.
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Get Changes from the Document
    /// </summary>
    /// <param name="options"><see cref="GetChangeOptions"/>.</param>
    /// <returns>A array of <see cref="ChangeInfo"/>.</returns>
    public override ChangeInfo[] GetChanges(GetChangeOptions options)
    {
        List<ChangeMetadata> changeList = new List<ChangeMetadata>();

        // Reset before the three collectors run. Their results are concatenated in the order
        // first, second, third.
        changeIndex = 0;
        ChangeMetadata[] firstChanges = augj(options);
        IEnumerable<ChangeMetadata> secondChanges = augm(options);
        ChangeMetadata[] thirdChanges = augl(options);

        changeList.AddRange(firstChanges);
        changeList.AddRange(secondChanges);
        changeList.AddRange(thirdChanges);

        changes = changeList.ToArray();

        // This is a second array, so replacing entries in the returned array leaves changes
        // untouched. The elements themselves are shared.
        ChangeInfo[] changeInfo = changeList.ToArray();
        return changeInfo;
    }

    /// <summary>
    /// Update changes and restore document 
    /// </summary>
    /// <param name="saveOptions"><see cref="SaveOptions"/>.</param>
    /// <param name="applyChangeOptions"><see cref="ApplyChangeOptions"/>.</param>
    public override void UpdateChanges(SaveOptions saveOptions, ApplyChangeOptions applyChangeOptions)
    {
        // A fresh map is created on every call that asks for it. Otherwise any earlier map is
        // kept.
        if (applyChangeOptions.SaveOriginalState)
        {
            originalStates = new Dictionary<IChangeTypeHolder2, ChangeType>();
        }

        LoggerHub.LogTrace("Start updating changes.");
        augj(applyChangeOptions);
        LoggerHub.LogTrace("End updating changes.");
    }

    /// <summary>
    /// Dispose the object
    /// </summary>
    public void Dispose()
    {
        // Only the two sessions are disposed here, not the renderers.
        sourceSession.Dispose();
        targetSession.Dispose();
    }
}
