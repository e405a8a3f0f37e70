/*
 * Holds the shared context for writing one archive: the export settings, a running id counter, a
 * RenderStateWriter bound to this context, and an lxy state object. The resource getters read
 * through to the ArchiveWriter on every call and cache nothing. Disposing releases only the
 * document's page frame.
 */
using System;

internal sealed class RenderContext3 : IDisposable
{
    private int counter;

    private readonly ArchiveWriter document;

    private readonly RenderStateWriter adapter;

    private readonly ImageExportSettings options;

    private lxy state;

    public RenderContext3(ArchiveWriter document, ImageExportSettings options)
    {
        this.document = document;
        // The writer receives this before options and state are assigned, so anything its
        // constructor reads from them would still be null.
        this.adapter = new RenderStateWriter(this);
        this.options = options;
        this.state = new lxy();
    }

    /// <summary>
    /// Ids start at 1 and rise by one per call; they are never reset.
    /// </summary>
    internal int NextId()
    {
        this.counter = this.counter + 1;
        return this.counter;
    }

    internal ImageExportSettings GetOptions()
    {
        return this.options;
    }

    internal PageFrame GetPrimaryResource()
    {
        return this.document.GetPageFrame();
    }

    internal NameTableBlock GetSecondaryResource()
    {
        return this.document.GetPageTree();
    }

    internal ProcessorRegistry GetTertiaryResource()
    {
        return this.document.GetAnnotationSet();
    }

    internal NodeTree GetIndexedResource()
    {
        return this.document.GetPageLayout();
    }

    internal DocumentMetadata2 GetEdgeResource()
    {
        return this.document.GetProfile();
    }

    internal FormFieldsNode GetBufferResource()
    {
        return this.document.GetFormFields();
    }

    internal LinkTable GetCounterResource()
    {
        return this.document.GetLinkTable();
    }

    internal RenderStateWriter GetAdapter()
    {
        return this.adapter;
    }

    /// <summary>
    /// Reports the compression setting from the export options.
    /// </summary>
    internal bool IsFlagSet()
    {
        return this.options.IsCompressed();
    }

    internal ArchiveWriter GetDocument()
    {
        return this.document;
    }

    internal lxy GetState()
    {
        return this.state;
    }

    public void Dispose()
    {
        // The page frame is fetched twice, once to test for null and once to dispose it; the other
        // resources stay open.
        if (GetPrimaryResource() != null)
        {
            GetPrimaryResource().Dispose();
        }
    }
}
