/*
 * Scan parameters: precision, component count, and arrays of component ids, sampling factors,
 * quantization and Huffman table ids, plus an approximation byte.
 */
using SelneNo.ImageOptions;
using SelneNo.FileFormats.Tiff;

internal sealed class ScanHeader
{
    public byte Precision;

    public byte Components;

    public byte[] ComponentIds;

    public byte[] SamplingFactors;

    public byte[] QuantizationTableIds;

    public byte[] HuffmanTableIds;

    public byte Approximation;
}
