/*
 * Loads a signed package from a stream through an archive extractor, keeps the writer taken from
 * the loaded document as the current job, collects per-file signature holders, and exports back to
 * a stream through a package serializer before clearing the loaded state. A second load is refused
 * until SaveToStream has cleared the job. A separate loader turns embedded metafile bytes into a
 * drawing node whose transform maps the metafile frame onto its bounds, and reports unsupported
 * records. A conversion provider pairs page-description source types with spreadsheet types other
 * than the excluded ones, and supplies a PDF preprocessor, two post-processors and the configured
 * converters.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

internal sealed partial class MaxDocumentCountRule : SignedDocumentProcessor, IJobHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IDocumentWriter currentJob;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<DocumentResultHolder> signatures = new List<DocumentResultHolder>();

    internal MaxDocumentCountRule(SignatureSettings settings)
     : base(TypeCache<KeyMaterialHolder>.GetOrCreate(), TypeCache<MetadataSignatureHandler>.GetOrCreate(), TypeCache<SignatureHandler2>.GetOrCreate(), settings)
    {
    }

    [SpecialName]
    public IDocumentWriter CurrentJob()
    {
        return currentJob;
    }

    [SpecialName]
    public void SetCurrentJob(IDocumentWriter value)
    {
        currentJob = value;
    }

    public List<DocumentResultHolder> SignatureItems()
    {
        return signatures;
    }

    public void SignatureItems(List<DocumentResultHolder> value)
    {
        signatures = value;
    }

    internal override void OnPrepare()
    {
        SetContentHandler(TypeCache<ArchiveExtractor>.GetOrCreate());
        SetObserver(TypeCache<PackagePartSerializer>.GetOrCreate());
    }

    internal override void NotifyObserver()
    {
        // Export is skipped when no document is loaded, for example before LoadFromStream or after
        // SaveToStream.
        if (GetDocument() != null)
        {
            GetObserver().ExportToImage(this);
        }
    }

    internal override int GetTrialPageLimit()
    {
        return ProbeConfig.Instance.GetMaxDocumentCount();
    }

    internal override string GetTrialPageLimitKey()
    {
        return "GALNORAS.SIGNATURE.TRIALRULE.MAXDOCMSCOUNT";
    }

    internal bool LoadFromStream(Stream stream)
    {
        // The flag is true only when no job is held and a stream is given, so a second call before
        // a save returns false and leaves the loaded state unchanged.
        bool flag = CurrentJob() == null && stream != null;
        if (flag)
        {
            LoadResult result = TypeCache<ArchiveExtractor>.GetOrCreate().Extract(stream, this);
            ((SignatureOperation)this).SetDocument(result);
            // The content is cast directly, so content that does not implement IDocumentWriter
            // throws here, after the document has already been set.
            IDocumentWriter job = (IDocumentWriter)GetDocument().GetContent();
            SetCurrentJob(job);
        }
        return flag;
    }

    internal void SaveToStream(Stream stream)
    {
        if (stream != null)
        {
            TypeCache<PackagePartSerializer>.GetOrCreate().ExportToStream(stream, this, true);
        }
        ((SignatureOperation)this).SetDocument((LoadResult)null);
        SetCurrentJob(null);
    }

    internal DocumentResultHolder AddSignature(IFileInfo file)
    {
        DocumentResultHolder item = new DocumentResultHolder(file);
        // No duplicate check is made, so adding the same file twice yields two separate holders in
        // the list.
        SignatureItems().Add(item);
        return item;
    }

    internal override List<BaseSignature> GetBaseSignatures(bool draft)
    {
        SignatureFilter filter = new SignatureFilter();
        filter.includeAll = draft;
        List<BaseSignature> result = new List<BaseSignature>();
        // The predicate is cached on the filter, but a new filter is created on each call. Which
        // holders pass is decided by Matches, with includeAll taken from draft.
        foreach (DocumentResultHolder item in SignatureItems().Where(filter.filterPredicate ?? (filter.filterPredicate = new Func<DocumentResultHolder, bool>(filter.Matches))))
        {
            DocumentResultSignature signature = item.GetSignature();
            result.Add(signature);
        }
        return result;
    }

    private sealed partial class SignatureFilter
    {
        public bool includeAll;
        public Func<DocumentResultHolder, bool> filterPredicate;
    }
}

internal sealed class EmbeddedMetafileLoader : DataModelBase
{
    private readonly RecordProcessor recordProcessor;

    public EmbeddedMetafileLoader(byte[] data, RecordProcessor processor) : base(data)
    {
        recordProcessor = processor;
    }

    protected override DrawingElement2 CreateModel()
    {
        FieldState state = new FieldState(recordProcessor.GetContext().GetContext());
        state.SetContentKind(MetafileOption.Embedded);
        state.SetMarkupKind(RecordFilter.Supported);
        state.SetIsActive(recordProcessor.GetRecorder().IsActive());
        LayoutContext2 context = new LayoutContext2(recordProcessor.GetContext().GetContext());
        MetafileRenderer renderer = MetafileRenderer.Create(GetData(), context);
        CloneableNode node = renderer.BuildNode(state);
        // A node built without a format gets an identity-style matrix first, so the mapping below
        // always has a transform to multiply into.
        if (node.Format() == null)
        {
            node.SetFormat(new TransformMatrix());
        }
        // The node's transform is composed with a mapping from the metafile frame size to its
        // bounds, scaling the rendered content into the bounds rectangle.
        node.Format().Multiply(TransformMatrix.CreateMapping(renderer.GetMetafile().GetFrameSize(), (RectangleF)renderer.GetMetafile().GetBounds()));
        // The context flag is read only after the node is built. When it is set, an error is
        // reported, but the node is still returned.
        if (context.GetEnabled())
        {
            recordProcessor.ReportError("Embedded metafile contains not supported records.");
        }
        return node;
    }
}

internal sealed class ConversionProviderBase : ConversionPipeline3
{
    /// <summary>
    /// The pairs are built once per type and shared by every instance.
    /// </summary>
    public static readonly IEnumerable<ConversionPair> Conversions = ConversionPair.CreateSecondaryPairs(
        new GalnoRas.Conversion.FileTypes.FileType[]
        {
            GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps,
            GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Oxps,
            GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl,
            GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps,
            GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Tex
        },
        GalnoRas.Conversion.FileTypes.FileType.CreateExcludingEnumerable<GalnoRas.Conversion.FileTypes.SpreadsheetFileType>(GalnoRas.Conversion.FileTypes.SpreadsheetFileType.ExcludedTargetTypes));

    protected override IEnumerable<IConvertProcessor> GetTargets()
    {
        // A single PDF preprocessor is the only target stage.
        yield return new PdfConversionPreprocessor();
    }

    protected override IEnumerable<IConvertProcessor> GetPostProcessors()
    {
        // Both post-processors receive the same converter settings object that GetItems passes to
        // the converter factory.
        yield return new DocumentPageTrimmer(GetConverterSettings());
        yield return new ConverterSettingsHolder2(GetConverterSettings());
    }

    protected override IEnumerable<IConvertProcessor> GetItems()
    {
        return ConverterPipelines.CreateConverters(GetConverterSettings());
    }
}
