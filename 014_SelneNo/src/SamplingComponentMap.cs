/*
 * Chooses one IShortMatrixWriter per colour component by comparing its sampling factors with the
 * maxima, where the high nibble is compared with the horizontal and the low nibble with the
 * vertical. GetComponent then looks the writer up by component id.
 */
using System;
using System.Collections.Generic;

internal sealed class SamplingComponentMap {
    private readonly int maxHorizontalSampling;
    private readonly Dictionary<int, IShortMatrixWriter> writers;
    private readonly int maxVerticalSampling;

    public SamplingComponentMap(NibbleRecord[] components, int maxHorizontal, int maxVertical) {
        this.maxHorizontalSampling = maxHorizontal;
        this.maxVerticalSampling = maxVertical;
        this.writers = new Dictionary<int, IShortMatrixWriter>();
        for (int index = 0; index < components.Length; ++index) {
            NibbleRecord component = components[index];
            // With maxima of 2×2, a 2×2 component gets ShortMatrixIdentity, 1×2 gets
            // WaveletDownsampler and 1×1 gets Downsampler; any other ratio, such as 2×1, throws. A
            // repeated component id replaces the earlier entry.
            if (component.NibblesHigh() == this.maxHorizontalSampling && component.NibblesLow() == this.maxVerticalSampling)
                this.writers[(int) component.ColorIndex()] = new ShortMatrixIdentity();
            else if (component.NibblesHigh() * 2 == this.maxHorizontalSampling && component.NibblesLow() == this.maxVerticalSampling)
                this.writers[(int) component.ColorIndex()] = new WaveletDownsampler();
            else {
                if (component.NibblesHigh() * 2 != this.maxHorizontalSampling || component.NibblesLow() * 2 != this.maxVerticalSampling)
                    throw new SelneNo.CoreExceptions.ImageFormats.JpegException(StringTable.GetString(1522707620), new NotSupportedException(StringTable.GetString(1522707610)));
                this.writers[(int) component.ColorIndex()] = new Downsampler();
            }
        }
    }

    public IShortMatrixWriter GetComponent(int cid) {
        // Ids not seen in the constructor throw KeyNotFoundException.
        return this.writers[cid];
    }
}
