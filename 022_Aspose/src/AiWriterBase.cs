/// <summary>
/// Abstract writer contract. Subclasses report a version through the public overload and accept one
/// through the protected overload. They write a whole document, single objects to a value sink, or
/// layers onto a drawing canvas.
/// </summary>
internal abstract class AiWriterBase : CodecFactoryBase
{
    private bool isActive;
    protected AiWriterBase()
    {
    }
    public abstract int Version();
    protected abstract void Version(int version);
    public abstract void WriteDocument(zu document, HostBase host, string name, Aspose.PSD.FileFormats.Ai.AiFormatVersion formatVersion, bss settings);
    public abstract void WriteObject(IValueSink sink);
    public abstract void WriteLayer(CanvcyreTra builder, IDrawingCanvas canvas);
}
