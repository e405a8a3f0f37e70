/*
 * Load builds a BitStreamReader over the strip reader with the current pass limit and reads one
 * symbol through it, and DecodeStrip then delegates to that reader. SetPassLimit therefore only
 * affects later Load calls, and DecodeStrip needs Load first.
 */
using System.Collections.Generic;

internal sealed class TiffEncoder : TiffImageLoaderBase
{
    private int passLimit;
    private BitStreamReader reader;

    public TiffEncoder(Aspose.PSD.ImageOptions.TiffOptions options, int first, int second, Aspose.PSD.LoadOptions loadOptions)
        : base(options, first, second, loadOptions)
    {
    }

    public int GetPassLimit() => this.passLimit;

    public void SetPassLimit(int value) => this.passLimit = value;

    public override void Load(TiffStripReader stripReader)
    {
        this.reader = new BitStreamReader(stripReader, this.passLimit);
        ((LzwDecoder)this.reader).ReadSymbol();
    }

    public override TaggedValue DecodeStrip(IList<byte> rawData, int sampleIndex) => this.reader.Decode(rawData, sampleIndex);
}
