/*
 * Maps each colour-profile chunk signature to a newly built reader object on every call, and
 * returns it as a ChunkBase so callers never see the concrete type.
 */
using System;

internal sealed class HandlerFactory
{
    /// <summary>
    /// Creates the handler for a chunk signature
    /// </summary>
    /// <param name="signature">The signature</param>
    public static ChunkBase CreateHandler(ChunkId signature)
    {
        switch (signature)
        {
            case ChunkId.Pelvilia:
                return new VersionedReader();
            case ChunkId.Curve:
                return new ToneCurve();
            case ChunkId.ParametricCurve:
                return new ParametricToneCurve();
            case ChunkId.LutAToB:
                return new MapHandler();
            case ChunkId.LutBToA:
                return new OffsetTableReader();
            case ChunkId.Lut16:
                return new DateHandler();
            case ChunkId.Lut8:
                return new ByteHandler();
            case ChunkId.Signature:
                return new HeaderChunk();
            // ChromaticAdaptation and S15Fixed16Array share one handler type.
            case ChunkId.ChromaticAdaptation:
            case ChunkId.S15Fixed16Array:
                return new ObjectHandler();
            default:
                // Any signature not listed here throws NotSupportedException, with a message
                // formatted from looked-up resource text and the signature passed through
                // CurveMath.d.
                throw new NotSupportedException(String.Format(ResourceCache.Lookup(596706636), CurveMath.d(signature)));
        }
    }
}
