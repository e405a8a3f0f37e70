/*
 * Wraps an output stream in an EncodedStreamWriter and writes the matching filter parameters.
 * ImageKind2 selects both the encoder setting and the predictor value.
 */
using System;
using System.IO;

internal sealed class PredictorFilter : FormatBase
{
    private readonly ImageKind2 method;
    private readonly ImageMetrics metrics;

    internal PredictorFilter(ImageKind2 kind, ImageMetrics imageMetrics)
    {
        method = kind;
        metrics = imageMetrics;
    }

    internal override Stream WrapStream(Stream stream)
    {
        // Linear uses setting 3 and every other kind uses 4, so WrapStream accepts kinds that
        // GetPredictorType rejects.
        EncoderSettings settings = (EncoderSettings)(method == ImageKind2.Linear ? 3 : 4);
        return new EncodedStreamWriter(stream, settings, (float)metrics.bqcg(), metrics.bqcd());
    }

    internal override void WriteParameters(IndexTableWriter writer)
    {
        writer.WriteEntry(StringTable.GetString(1522555341), StringTable.GetString(1522555315));
        writer.WriteStatement(StringTable.GetString(1522555305));
        writer.WriteEntry(StringTable.GetString(1522555271), GetPredictorType());
        writer.WriteEntry(StringTable.GetString(1522555278), metrics.bqcd());
        writer.WriteEntry(StringTable.GetString(1522555007), metrics.bqce());
        writer.WriteStatement(StringTable.GetString(1522691296));
    }

    private int GetPredictorType()
    {
        // Linear maps to 0 and Alpha to -1. Any other kind throws InvalidOperationException, which
        // stops WriteParameters after its first two writes.
        switch (method) {
        case ImageKind2.Linear:
            return 0;
        case ImageKind2.Alpha:
            return -1;
        default:
            throw new InvalidOperationException(StringTable.GetString(1522554979));
        }
    }
}
