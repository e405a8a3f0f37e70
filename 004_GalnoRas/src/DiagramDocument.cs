/*
 * Wraps a loaded Aspose.Diagram diagram as a comparison node. The constructors load a stream, wrap
 * each diagram page in a ComparisonPage whose owner is this document, and record the page count
 * and size. The stream constructor also records each page's size in pixels. CompareWith passes the
 * pages of a fresh clone and of the other node to DiagramComparer2. CompareWithMany runs
 * CompareWith once per target and merges the resulting node lists with NodeMerger2. When the
 * license flag reports expiry, both compare methods first record the combined input size in
 * megabytes through the metered counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Diagram document wrapper to compare various diagram data
/// </summary>
internal sealed class DiagramDocument : IComparableNode, IComparisonNode2, GalnoRas.Comparison.Interfaces.IDocumentInfo, IDisposable
{
    /// <summary>
    /// Kept after loading, because Clone reloads a new document from this same stream object and
    /// Dispose releases it.
    /// </summary>
    private readonly Stream stream;
    /// <summary>
    /// Stream length captured at load time. GetLength returns it, and the metering in both compare
    /// methods adds it to the other inputs' lengths.
    /// </summary>
    private readonly long fileSize;
    private readonly Aspose.Diagram.Diagram diagram;
    private int nodePosition;
    private string statusForUpdate;
    private IComparisonNode2 parent;
    private IComparisonNode2 virtualParent;
    /// <summary>
    /// Pages are added in diagram order, so index i in this list matches diagram.Pages[i] in the
    /// stream constructor's size loop.
    /// </summary>
    private List<ComparisonNodeBase> pages;
    private ChangeType type;
    private StyleChangeInfo[] styleChangeInfo;
    private FileType fileType;
    private int pageCount;
    private long size;
    private List<PageInfo> pagesInfo;

    /// <summary>
    /// Loads from the document's stream first, then sets FileType from a format check on the same
    /// stream. A failed check yields FileType.UNKNOWN instead of throwing.
    /// </summary>
    internal DiagramDocument(GalnoRas.Comparison.Document document) : this(document.Stream)
    {
        FileType = ToFileType(DetectFormat(document));
    }

    internal DiagramDocument(Stream stream)
    {
        try
        {
            this.stream = stream;
            fileSize = this.stream.Length;
            // Any failure in the loader is replaced by DiagramFormatException, so the loader's own
            // exception type and message are dropped. The outer catch then logs the replacement
            // and rethrows it.
            try
            {
                diagram = DiagramLicenseHelper.LoadDiagram(stream);
            }
            catch
            {
                throw new DiagramFormatException();
            }

            SetPages(new List<ComparisonNodeBase>());
            PagesInfo = new List<PageInfo>();
            StyleChangeInfo = new StyleChangeInfo[0];
            Parent = null;
            VirtualParent = null;
            StatusForUpdate = "";

            // Each page is wrapped with this document as its owner, so PageCount equals
            // diagram.Pages.Count after the loop.
            foreach (Aspose.Diagram.Page page in diagram.Pages)
            {
                GetPages().Add(new GalnoRas.Comparison.Diagram.ComparisonPage(page, this));
            }
            PageCount = GetPages().Count;
            Size = fileSize;

            for (int i = 0; i < GetPages().Count; i++)
            {
                // The page width and height are multiplied by the dpi before being cast to int, so
                // fractions are kept. For example, 8.5 gives 8.5 * 96 = 816.
                int dpi = 96;
                Aspose.Diagram.Page page = diagram.Pages[i];
                // Every PageInfo carries the total page count together with that page's width and
                // height in pixels.
                PagesInfo.Add(new PageInfo(diagram.Pages.Count, (int)(page.PageSheet.PageProps.PageWidth.Value * dpi), (int)(page.PageSheet.PageProps.PageHeight.Value * dpi)));
            }
        }
        catch (Exception ex)
        {
            // The stream is left open here. The path constructor, in contrast, disposes the file
            // it opened.
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }
    }

    internal DiagramDocument(string path)
    {
        try
        {
            // Opens the file read-only, so this instance owns the stream; the catch below disposes
            // it if loading fails.
            stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            fileSize = stream.Length;
            try
            {
                diagram = DiagramLicenseHelper.LoadDiagram(stream);
            }
            catch
            {
                throw new DiagramFormatException();
            }

            SetPages(new List<ComparisonNodeBase>());
            Parent = null;
            VirtualParent = null;
            StatusForUpdate = "";

            foreach (Aspose.Diagram.Page page in diagram.Pages)
            {
                GetPages().Add(new GalnoRas.Comparison.Diagram.ComparisonPage(page, this));
            }
            PageCount = GetPages().Count;
        }
        catch (Exception ex)
        {
            if (stream != null)
            {
                stream.Dispose();
            }
            LoggerHub.LogError(ex.Message, ex);
            throw;
        }
    }

    public int NodePosition
    {
        get { return nodePosition; }
        set { nodePosition = value; }
    }

    public string StatusForUpdate
    {
        get { return statusForUpdate; }
        set { statusForUpdate = value; }
    }

    public string ComparisonNodeType
    {
        get { return "Diagram"; }
    }

    public IComparisonNode2 Parent
    {
        get { return parent; }
        set { parent = value; }
    }

    public IComparisonNode2 VirtualParent
    {
        get { return virtualParent; }
        set { virtualParent = value; }
    }

    public void SetPages(List<ComparisonNodeBase> pages)
    {
        this.pages = pages;
    }

    public List<ComparisonNodeBase> GetPages()
    {
        return pages;
    }

    public ChangeType Type
    {
        get { return type; }
        set { type = value; }
    }

    public StyleChangeInfo[] StyleChangeInfo
    {
        get { return styleChangeInfo; }
        set { styleChangeInfo = value; }
    }

    public FileType FileType
    {
        get { return fileType; }
        set { fileType = value; }
    }

    public int PageCount
    {
        get { return pageCount; }
        set { pageCount = value; }
    }

    public long Size
    {
        get { return size; }
        set { size = value; }
    }

    public List<PageInfo> PagesInfo
    {
        get { return pagesInfo; }
        set { pagesInfo = value; }
    }

    public IComparisonResult CompareWith(IComparableNode other, CompareOptions options)
    {
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            // For example, 2097152 bytes here plus 1048576 bytes in other gives 3145728 /
            // 1048576.0 = 3.0, which is recorded both as quantity and as units.
            double fileSizeInMb = (fileSize + other.GetLength()) / 1048576.0;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(fileSizeInMb);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(fileSizeInMb);
            RuntimeBridge.GetInstance().Refresh();
        }

        // Starting comparison
        LoggerHub.LogTrace("Start comparing documents.");

        DiagramComparer2 comparer = new DiagramComparer2();
        // The source side comes from a fresh Clone reloaded from the stream rather than from this
        // instance's own page list, so the comparison works on newly built page nodes.
        IComparisonNode2[] sourceNodesComponent = (Clone() as IComparableNode).GetPages().ToArray();
        IComparisonNode2[] targetNodesComponent = other.GetPages().ToArray();

        // Comparing
        List<IComparisonNode2> resultItemList = comparer.CompareComponents(sourceNodesComponent, targetNodesComponent, options);

        // End of comparison
        LoggerHub.LogTrace("End comparing documents.");

        // Final result
        GalnoRas.Comparison.Diagram.DiagramCompareResult result = new GalnoRas.Comparison.Diagram.DiagramCompareResult(options, resultItemList);

        return result;
    }

    public IComparisonResult CompareWithMany(List<IComparableNode> list, CompareOptions options)
    {
        if (GalnoRas.Comparison.License.IsLicenseExpired)
        {
            // Meters the whole batch once using all the sizes together. Each CompareWith call
            // below checks the same flag and meters its own pair as well.
            double totalSize = 0;
            for (int i = 0; i < list.Count; i++)
            {
                totalSize += list[i].GetLength();
            }
            double totalFileSize = (fileSize + totalSize) / 1048576.0;
            GalnoRas.Comparison.Metered.RecordConsumptionQuantity(totalFileSize);
            GalnoRas.Comparison.Metered.RecordConsumptionUnits(totalFileSize);
            RuntimeBridge.GetInstance().Refresh();
        }

        // Lets compare document on by one
        List<GalnoRas.Comparison.Diagram.DiagramCompareResult> comparisonResultList = new List<GalnoRas.Comparison.Diagram.DiagramCompareResult>();

        // Each target is compared separately against this document, and the per-target result node
        // lists are merged afterwards into one result.
        for (int i = 0; i < list.Count; i++)
        {
            // Comparison document with other
            comparisonResultList.Add(CompareWith(list[i], options) as GalnoRas.Comparison.Diagram.DiagramCompareResult);
        }

        // Get children
        List<List<IComparisonNode2>> children = new List<List<IComparisonNode2>>();

        for (int i = 0; i < comparisonResultList.Count; i++)
        {
            children.Add(comparisonResultList[i].Nodes);
        }

        // compare documents
        LoggerHub.LogTrace("comparing " + list.Count + " documents");
        NodeMerger2 nodeMerger = new NodeMerger2();
        // Word separators are switched on in the caller's options object before merging, so the
        // change is still visible to the caller after this method returns.
        options.SetWordSeparatorsEnabled(true);
        List<IComparisonNode2> resultItemList = nodeMerger.Merge(children.ToArray());

        // Final result
        return new GalnoRas.Comparison.Diagram.DiagramCompareResult(options, resultItemList);
    }

    public long GetLength()
    {
        return fileSize;
    }

    public object GetAsposeObject()
    {
        return diagram;
    }

    /// <summary>
    /// The clone is built from the same stream object as this instance, so both documents share one
    /// stream.
    /// </summary>
    public IComparisonNode2 Clone()
    {
        try
        {
            DiagramDocument diagramDocument = new DiagramDocument(stream);
            return diagramDocument;
        }
        catch (Exception ex)
        {
            LoggerHub.LogError("An error occurred while cloning a document. Cause: " + ex.Message, ex);
            throw;
        }
    }

    /// <summary>
    /// Returns DocumentFormat2.Unknown whenever detection throws, so construction continues with
    /// FileType.UNKNOWN instead of failing.
    /// </summary>
    private static DocumentFormat2 DetectFormat(GalnoRas.Comparison.Document document)
    {
        FileFormatDetector detector = new FileFormatDetector();
        try
        {
            return detector.DetectWithPassword(new StreamSource(document.Stream), document.Password);
        }
        catch
        {
            return DocumentFormat2.Unknown;
        }
    }

    /// <summary>
    /// Only the five Visio formats listed here are mapped; every other detected format becomes
    /// FileType.UNKNOWN.
    /// </summary>
    private static FileType ToFileType(DocumentFormat2 format)
    {
        switch (format)
        {
            case DocumentFormat2.Vsd:
                return FileType.VSD;
            case DocumentFormat2.Vsdx:
                return FileType.VSDX;
            case DocumentFormat2.Vss:
                return FileType.VSS;
            case DocumentFormat2.Vst:
                return FileType.VST;
            case DocumentFormat2.Vdx:
                return FileType.VDX;
            default:
                return FileType.UNKNOWN;
        }
    }

    /// <summary>
    /// Releases the stream held since construction. Clones share that stream object, so disposing
    /// any one of them affects the others.
    /// </summary>
    public void Dispose()
    {
        stream.Dispose();
        stream.Close();
    }
}
