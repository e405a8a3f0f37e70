/*
 * Writes encoded data raw: flushing a block passes the buffer and count straight to the output
 * stream's WriteBuffer, and finishing writes no end marker.
 */
using ZenviNor;

internal sealed class ProgressReportingStep : BitPackingEncoder
{
    public ProgressReportingStep(IBufferedWriter writer, int bufferSize) : base(writer, bufferSize, 0, DecoderMode.Raw, 0, (IColorPalette)null, -1)
    {
    }

    protected override void WriteBlockSize(int count)
    {
        GetOutputStream().WriteBuffer(GetBuffer(), count);
    }

    protected override void WriteEndMarker()
    {
    }
}
