/*
 * Load builds one drawing surface over the base store's header. It finds a named stream, wraps it
 * in a text-labelled entry, places that entry in a collection inside the adapter's inner document,
 * and stores the surface as the only section. GetSections returns null until a Load call has
 * succeeded. Export writes nothing, and compression is always reported off.
 */
using System.Collections.Generic;
using System.IO;
using ZenviNor.ImageOptions;

/// <summary>
/// Exporter that builds a single drawing surface from a stored stream.
/// </summary>
internal sealed class ExportDocument : ImageExporterBase
{
    #region Fields & Properties intern

    private IDrawingSurface2[] _sections;

    /// <summary>
    /// Resolved once per instance. HasResource compares names against it with ordinal string
    /// equality, so case must match exactly.
    /// </summary>
    private string _resourceName = ResourceStrings2.GetString(-923304740);

    #endregion

    #region Constructors intern

    public ExportDocument(IStreamStore store) : base(store)
    {
    }

    #endregion

    #region Methods intern

    public override IDrawingSurface2[] GetSections()
    {
        return _sections;
    }

    public override bool IsCompressed()
    {
        return false;
    }

    public override bool Load()
    {
        IDrawingSurface2 surface = new DocumentContainer(GetHeader());
        StreamAdapter adapter = new StreamAdapter(GetHeader());
        surface.SetTransform(adapter);

        Stream stream = GetHeader().GetStream(StreamWrapper2.GetEntryName());
        // When the stream is missing, Load returns false before the document is named or any
        // section is stored, so _sections keeps its earlier value.
        if (stream == null)
            return false;

        IEntityDocument document = adapter.GetInnerStream();
        document.SetName(ResourceStrings2.GetString(-923387277));
        document.GetFooter().SetCreator(ResourceStrings2.GetString(-923387328));
        document.GetFooter().SetComment(ResourceStrings2.GetString(-923276934));

        IDocumentContainer entry = new RotatableShape(GetHeader());
        entry.WriteText(ResourceStrings2.GetString(-923391037));
        entry.SetStream(stream);

        IFontFaceList entries = new ElementCollection(GetHeader());
        entries.Add(entry);
        document.GetEntries().Add(entries);

        _sections = new IDrawingSurface2[] { surface };
        return true;
    }

    public override bool HasResource(string name)
    {
        return name == _resourceName;
    }

    public override Dictionary<string, Stream> GetStreams()
    {
        return GetHeader().GetAllStreams();
    }

    public override void Export(ImageOptionsBase options)
    {
    }

    #endregion
}
