/// <summary>
/// Predicts two values for each entry by projecting a three-component vector, computed at the
/// entry's corner, onto a lattice, and stores only the difference from that prediction. For each
/// entry, TryResample tries both the vector and its negation, keeps whichever projection lies
/// closer to the actual value, and records that choice as a range-coded bit. TryResampleBounded
/// decodes those bits in the same entry order and adds the matching prediction back. Supports binds
/// the data source, Contains(ByteReader) loads the mode and the flip bits before decoding, and
/// Contains(BitWriter9) emits the bits after encoding.
/// </summary>
internal sealed class SampleCodecForward : IndexedFaceBase
{
    /// <summary>
    /// Turns a corner into the three-component vector. It needs the source set by Supports, the
    /// entry map from each resample call and, when decoding, a mode read from the stream.
    /// </summary>
    private BoundsCalculator boundsCalculator;
    /// <summary>
    /// Decoding-side flip bits, one per entry, loaded by Contains(ByteReader) and read by
    /// TryResampleBounded.
    /// </summary>
    private RangeDecoder flipDecoder;
    private TriangleLattice lattice;
    /// <summary>
    /// Encoding-side flip bits, restarted by each TryResample call and written out by
    /// Contains(BitWriter9).
    /// </summary>
    private RangeEncoder3 flipEncoder = new RangeEncoder3();

    public SampleCodecForward(DataAccessor accessor, VectorOps vectorOps, MeshIndexHolder indexHolder)
        : base(accessor, vectorOps, indexHolder)
    {
        boundsCalculator = new BoundsCalculator(indexHolder);
        lattice = new TriangleLattice();
        flipDecoder = new RangeDecoder();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSampleCount()
    {
        return 1;
    }

    public override VertexAttribute2 GetAttributeKind(int index)
    {
        return VertexAttribute2.Position;
    }

    /// <summary>
    /// Accepts only accessors whose Shape is 0 and whose Index is 3, and keeps the accepted one as
    /// the source for the bounds calculator.
    /// </summary>
    public override bool Supports(DataAccessor accessor)
    {
        if ((int)accessor.Shape() != 0)
            return NumericHelpers.AlwaysFalse();
        if (accessor.Index() != 3)
            return NumericHelpers.AlwaysFalse();
        boundsCalculator.source = accessor;
        return true;
    }

    /// <summary>
    /// Ready only once the bounds calculator has a table and the lattice is initialized.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsReady()
    {
        if (!boundsCalculator.HasTable())
            return NumericHelpers.AlwaysFalse();
        if (!lattice.IsInitialized())
            return NumericHelpers.AlwaysFalse();
        return true;
    }

    public override bool TryResampleBounded(IntView input, IntView output, int size, int components, int[] entryMap)
    {
        // Lattice depth follows the pixel source's sieve limit, the same setting TryResample uses,
        // so both sides project identically.
        lattice.TrySetDepth(((PrimeFilterBase)(object)PixelSource).GetSieveLimit());
        boundsCalculator.indices = entryMap;
        int count = renderContext.scope.Count();
        int[] bounds = new int[3];
        IntView projected = IntView.Allocate(2);
        for (int entry = 0; entry < count; ++entry)
        {
            int corner = renderContext.scope[entry];
            boundsCalculator.ComputeBounds(corner, bounds);
            lattice.NormalizeToRadius(bounds);
            // A set bit means the encoder chose the negated vector's projection, so the vector is
            // negated here before projecting.
            if (flipDecoder.DecodeDefaultBit())
            {
                bounds[0] = -bounds[0];
                bounds[1] = -bounds[1];
                bounds[2] = -bounds[2];
            }
            int axialX;
            int axialY;
            lattice.ToAxialCoordinates(bounds, out axialX, out axialY);
            projected[0] = axialX;
            projected[1] = axialY;
            int offset = entry * 2;
            // Adds the prediction to the stored difference at offset entry*2; entry 3, for
            // example, uses positions 6 and 7.
            PixelSource.Add(projected, 0, input, offset, output, offset);
        }
        flipDecoder.Finish();
        return true;
    }

    public override bool Contains(ByteReader reader)
    {
        if (!PixelSource.Accepts(reader))
            return NumericHelpers.AlwaysFalse();
        // The mode byte is read only when the reader's base offset is below 22; otherwise the
        // bounds calculator keeps its current mode.
        if (reader.GetBaseOffset() < 22)
        {
            byte mode;
            reader.Read(out mode);
            if (!boundsCalculator.TrySetMode((BoundsMode)mode))
                return NumericHelpers.AlwaysFalse();
        }
        // Loads the flip-bit stream that TryResampleBounded consumes entry by entry.
        return flipDecoder.TryReadHeader(reader) || NumericHelpers.AlwaysFalse();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override TransformKind GetSamplingMode()
    {
        return TransformKind.GeometricNormal;
    }

    public override bool TryResample(IntView input, IntView output, int size, int components, int[] entryMap)
    {
        lattice.TrySetDepth(((PrimeFilterBase)(object)PixelSource).GetSieveLimit());
        boundsCalculator.indices = entryMap;
        flipEncoder.Begin();
        int count = renderContext.scope.Count();
        int[] bounds = new int[3];
        IntView predictedA = IntView.Allocate(2);
        IntView predictedB = IntView.Allocate(2);
        IntView deltaA = IntView.Allocate(2);
        IntView deltaB = IntView.Allocate(2);
        for (int entry = 0; entry < count; ++entry)
        {
            int corner = renderContext.scope[entry];
            boundsCalculator.ComputeBounds(corner, bounds);
            lattice.NormalizeToRadius(bounds);
            int axialX;
            int axialY;
            lattice.ToAxialCoordinates(bounds, out axialX, out axialY);
            predictedA[0] = axialX;
            predictedA[1] = axialY;
            // Negating the vector gives the second candidate projection, predictedB.
            bounds[0] = -bounds[0];
            bounds[1] = -bounds[1];
            bounds[2] = -bounds[2];
            lattice.ToAxialCoordinates(bounds, out axialX, out axialY);
            predictedB[0] = axialX;
            predictedB[1] = axialY;
            int offset = entry * 2;
            // Takes the differences from both candidate predictions for the same entry.
            PixelSource.Subtract(input + offset, predictedA, deltaA, 0);
            PixelSource.Subtract(input + offset, predictedB, deltaB, 0);
            // Both differences are wrapped by the lattice before their sizes are compared, so the
            // comparison uses the same values that are written.
            deltaA[0] = lattice.WrapCoordinate(deltaA[0]);
            deltaA[1] = lattice.WrapCoordinate(deltaA[1]);
            deltaB[0] = lattice.WrapCoordinate(deltaB[0]);
            deltaB[1] = lattice.WrapCoordinate(deltaB[1]);
            // The smaller Manhattan norm wins, and ties go to the negated candidate, which encodes
            // true. For example, wrapped differences (1,-2) and (0,2) have norms 3 and 2, so the
            // bit is true and (0,2) is normalized and written.
            if (NumericHelpers.ManhattanNorm(deltaA) < NumericHelpers.ManhattanNorm(deltaB))
            {
                flipEncoder.EncodeBit(false);
                output[offset] = lattice.NormalizeCoordinate(deltaA[0]);
                output[offset + 1] = lattice.NormalizeCoordinate(deltaA[1]);
            }
            else
            {
                flipEncoder.EncodeBit(true);
                output[offset] = lattice.NormalizeCoordinate(deltaB[0]);
                output[offset + 1] = lattice.NormalizeCoordinate(deltaB[1]);
            }
        }
        return true;
    }

    /// <summary>
    /// Emits the flip bits only when the pixel source accepts the writer.
    /// </summary>
    public override bool Contains(BitWriter9 writer)
    {
        if (!PixelSource.Accepts(writer))
            return false;
        flipEncoder.Draw(writer);
        return true;
    }
}
