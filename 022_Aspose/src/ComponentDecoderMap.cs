/*
 * Picks a row processor for each image component by comparing the component's two packed factors
 * with the image-wide horizontal and vertical factors. Each processor is stored under the
 * component's kind so GetDecoder can look it up.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
internal sealed class ComponentDecoderMap
{
    private readonly int horizontalFactor;
    private readonly Dictionary<int, IJaggedShortProcessor> decoders;
    private readonly int verticalFactor;
    public ComponentDecoderMap(LayerBlendHeader[] components, int horizontalFactor, int verticalFactor) {
        this.horizontalFactor = horizontalFactor;
        this.verticalFactor = verticalFactor;
        decoders = new Dictionary<int, IJaggedShortProcessor>();
        // With factors 2 and 2, a component packed as 2,2 gets PassthroughTable, 1,2 gets
        // PairwiseDownsampler, and 1,1 gets Downsampler; 2,1 matches no branch and throws. A later
        // component with the same kind replaces the earlier entry.
        foreach (LayerBlendHeader component in components) {
            if (component.GetPackedHigh() == this.horizontalFactor && component.GetPackedLow() == this.verticalFactor) {
                decoders[component.GetKind()] = new PassthroughTable();
            }
            else if (component.GetPackedHigh() * 2 == this.horizontalFactor && component.GetPackedLow() == this.verticalFactor) {
                decoders[component.GetKind()] = new PairwiseDownsampler();
            }
            else if (component.GetPackedHigh() * 2 == this.horizontalFactor && component.GetPackedLow() * 2 == this.verticalFactor) {
                decoders[component.GetKind()] = new Downsampler();
            }
            else {
                throw new JpegException(StringTable.DecodeString(2109612345), new System.NotSupportedException(StringTable.DecodeString(2109612379)));
            }
        }
    }
    /// <summary>
    /// An id the constructor did not add makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public IJaggedShortProcessor GetDecoder(int componentId) {
        return decoders[componentId];
    }
}
