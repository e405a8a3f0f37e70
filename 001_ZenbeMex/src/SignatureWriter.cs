/// <summary>
/// Writes the signature body and saves its transform and renderer parts.
/// </summary>
internal sealed class SignatureWriter : GlyphMapper2
{
    private readonly vfi renderer;
    private readonly IndexedTransformItem transformItem;

    public SignatureWriter(ExportContext6 exportContext, bool isOpaque, bool is3D, qml context)
        : base(exportContext, isOpaque, is3D, new ikw(), context)
    {
        transformItem = new IndexedTransformItem(exportContext);
        renderer = new vfi(exportContext, this, context);
    }

    protected override void WriteSignatureBody(ElementWriter2 writer)
    {
        kjc thisTextFormat = eivv().cfyf();

        // The transform is refreshed from the current text format before it is written, so it
        // reflects that format.
        transformItem.SetValues(thisTextFormat.ciro());

        writer.ayfw();

        writer.ayfz(StringTable.cgza(1247094334), StringTable.cgza(1247093870));
        writer.ayfz(StringTable.cgza(1247093850), StringTable.cgza(1247090951));
        writer.ayfu(StringTable.cgza(1247093835), eivo());
        eivw().aqhf(writer);
        writer.ayfz(StringTable.cgza(1247090935), thisTextFormat.cirm());
        writer.ayfz(StringTable.cgza(1247090918), thisTextFormat.cirn());
        writer.ayfz(StringTable.cgza(1247090902), transformItem);
        writer.ayfz(StringTable.cgza(1247093784), renderer);

        writer.ayfx();
    }

    protected override void SaveSignatureParts(RenderContext3 context)
    {
        // The base parts are saved first, then the transform item and the renderer, which the body
        // references.
        base.SaveSignatureParts(context);

        transformItem.dibz(context);
        renderer.dibz(context);
    }
}
