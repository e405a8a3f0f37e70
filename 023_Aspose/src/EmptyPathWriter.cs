/*
 * Writes an empty path by handing the sink a null GraphicsPath.
 */
using System.Drawing.Drawing2D;

internal sealed class EmptyPathWriter : PathWriterBase
{
    public EmptyPathWriter()
    {
    }

    public override void WriteEmpty(ReadContext context, ValueSink sink)
    {
        sink.d((GraphicsPath)null);
    }
}
