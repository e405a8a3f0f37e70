/*
 * Bundles the state a rendering pass writes with: the output stream, horizontal and vertical scale
 * factors, a warning sink, and helper writers. The binary encoder and the number writer share one
 * BinaryWriter over the stream, so their bytes appear in call order. The context and resource
 * writers receive this instance so they can reach the rest.
 */
using System.IO;

internal sealed class ShapeWriter2
{
    private readonly float scaleX;
    private readonly float scaleY;
    private readonly IWarningSink warningSink;
    private readonly Stream outputStream;
    private readonly BinaryEncoder binaryEncoder;
    private readonly BinaryRecordWriter2 numberWriter;
    private readonly ContextWriter contextWriter;
    private readonly ResourceWriter resourceWriter;

    public ShapeWriter2(Stream stream, float scaleX, float scaleY, IWarningSink warningSink)
    {
        this.scaleX = scaleX;
        this.scaleY = scaleY;
        outputStream = stream;
        BinaryWriter writer = new BinaryWriter(stream);
        binaryEncoder = new BinaryEncoder(writer);
        numberWriter = new BinaryRecordWriter2(writer);
        contextWriter = new ContextWriter(this);
        resourceWriter = new ResourceWriter(this);
        // A missing sink is replaced with NullLogger2.Instance, so Emit and GetHandler never deal
        // with null.
        if (warningSink == null)
        {
            this.warningSink = NullLogger2.Instance;
        }
        else
        {
            this.warningSink = warningSink;
        }
    }

    public void Emit(LogLevel level, string message)
    {
        // Every message is tagged with the rendering diagnostic code, whatever its level.
        warningSink.Log(level, DiagnosticCode.Rendering, message);
    }

    public float GetScaleX()
    {
        return scaleX;
    }

    public float GetScaleY()
    {
        return scaleY;
    }

    public BinaryEncoder GetBinaryEncoder()
    {
        return binaryEncoder;
    }

    public BinaryRecordWriter2 GetNumberWriter()
    {
        return numberWriter;
    }

    public ContextWriter GetContextWriter()
    {
        return contextWriter;
    }

    public ResourceWriter GetResourceWriter()
    {
        return resourceWriter;
    }

    public Stream GetOutputStream()
    {
        return outputStream;
    }

    public IWarningSink GetHandler()
    {
        return warningSink;
    }
}
