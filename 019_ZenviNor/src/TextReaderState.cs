/*
 * Supplies strings to the base codec from a separate buffer. Reset rebuilds the buffer before base
 * reset, and ReadNext hands out its strings in order. Load, Begin and Finish wrap the base calls
 * with helper steps.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.Dwg;

internal sealed class TextReaderState : AttributeFlagCodec
{
    public override void Reset()
    {
        InitializeStrings();
        base.Reset();
    }

    public override void Load(BitWriter5 writer)
    {
        clip();
        base.Load(writer);
        cliq();
    }

    internal override string ReadNext()
    {
        // Returns the string at the current position, then advances the position by one.
        // Consecutive reads therefore walk the buffer in order.
        string text = ffkt()[ffkv()];
        ffkw(ffkv() + 1);
        return text;
    }

    internal override void WriteLine(string value)
    {
        clio(value);
    }

    protected override void Finish()
    {
        clik();
        base.Finish();
    }

    protected override void Begin(BitWriter5 writer)
    {
        clil();
        base.Begin(writer);
    }

    private void InitializeStrings()
    {
        ffku(new CompressedDataBuffer());
        ffkw(0);
        // The flag is checked at the bit just before clhu(). Only when that flag is set is the
        // buffer opened and its strings read. Otherwise the buffer stays empty, with the position
        // at 0.
        long position = clhu() - 1L;
        if (fflb()[position])
        {
            ffkt().Open(fflb(), position, ffld());
            ffkt().ReadStrings();
        }
    }
}
