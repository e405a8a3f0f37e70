/*
 * A CGM element record of kind sdm that keeps its stream position and raw bytes through the base
 * class, plus a scale value fixed at construction.
 */
using ZenviNor.FileFormats.Cgm;
using ZenviNor.FileFormats.Cgm.Commands;

internal sealed class ScaledRecord : ElementSource2
{
    private double scale;

    internal ScaledRecord(long position, byte[] data, double scaleValue)
        : base(position, data)
    {
        SetScale(scaleValue);
    }

    internal override NodeKind6 GetElement()
    {
        return NodeKind6.sdm;
    }

    internal double Scale()
    {
        return this.scale;
    }

    private void SetScale(double value)
    {
        this.scale = value;
    }
}
