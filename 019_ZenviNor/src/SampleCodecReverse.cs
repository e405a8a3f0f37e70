/// <summary>
/// Predicts the two-dimensional texture coordinates of each corner from the other two corners of
/// its triangle and their positions, and stores the difference from that prediction. When both
/// neighbours are already done and their coordinates differ, the tip's position is projected onto
/// their edge to get an along factor and an across factor, which are mapped onto either side of the
/// coordinate edge. The encoder records which side was closer as an orientation bit. TryResample
/// walks entries from last to first, while TryResampleBounded walks from first to last and pops
/// those bits from the end of the list.
/// </summary>
internal sealed class SampleCodecReverse : IndexedFaceBase
{
    /// <summary>
    /// Position source bound by Supports; GetPosition reads through it.
    /// </summary>
    private DataAccessor accessor;
    /// <summary>
    /// Entry-to-point map from the latest resample call, used only for looking up positions.
    /// </summary>
    private int[] entryIndices;
    /// <summary>
    /// Prediction buffer with one slot per component, reallocated on each call and filled by
    /// ComputePrediction.
    /// </summary>
    private IntView predicted;
    /// <summary>
    /// Stride between consecutive entries in the data arrays.
    /// </summary>
    private int componentCount;
    /// <summary>
    /// One bit per projected prediction, true when candidateA was chosen. The encoder appends the
    /// bits, and the decoder pops them from the end.
    /// </summary>
    private System.Collections.Generic.List<bool> orientations = new System.Collections.Generic.List<bool>();

    public SampleCodecReverse(DataAccessor accessor, VectorOps vectorOps, MeshIndexHolder indexHolder)
        : base(accessor, vectorOps, indexHolder)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override TransformKind GetSamplingMode()
    {
        return TransformKind.TexCoords;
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
    /// Accepts only sources whose Shape is 0 and whose Index is 3, and keeps the accepted one for
    /// position lookups.
    /// </summary>
    public override bool Supports(DataAccessor source)
    {
        if ((int)source.Shape() != 0 || source.Index() != 3)
            return false;
        accessor = source;
        return true;
    }

    public override bool TryResample(IntView input, IntView output, int size, int components, int[] entryMap)
    {
        componentCount = components;
        entryIndices = entryMap;
        predicted = IntView.Allocate(components);
        PixelSource.Configure(input, components);
        // Going from last to first means that, at each entry, every lower-numbered entry still
        // holds its original value to predict from.
        for (int entry = renderContext.scope.Count() - 1; entry >= 0; --entry)
        {
            int corner = renderContext.scope[entry];
            // Encoding predicts from the original input values.
            ComputePrediction(true, corner, input, entry);
            int offset = entry * components;
            PixelSource.Subtract(input, offset, predicted, 0, output, 0, offset);
        }
        return true;
    }

    public override bool TryResampleBounded(IntView input, IntView output, int size, int components, int[] entryMap)
    {
        componentCount = components;
        entryIndices = entryMap;
        predicted = IntView.Allocate(components);
        PixelSource.SetCount(components);
        int count = renderContext.scope.Count();
        for (int entry = 0; entry < count; ++entry)
        {
            int corner = renderContext.scope[entry];
            // Decoding predicts from output, which by this point holds every reconstructed lower
            // entry, so the prediction matches the encoder's.
            ComputePrediction(false, corner, output, entry);
            int offset = entry * components;
            PixelSource.Add(predicted, 0, input, offset, output, offset);
        }
        return true;
    }

    public override bool Contains(BitWriter9 writer)
    {
        int count = orientations.Count;
        // The count is written first so the reader can validate it and size the list before
        // decoding any bits.
        writer.Write(count);
        bool previous = true;
        RangeEncoder3 encoder = new RangeEncoder3();
        encoder.Begin();
        for (int index = 0; index < orientations.Count; ++index)
        {
            bool current = orientations[index];
            // Each bit records whether the orientation matches the previous one, starting from
            // true; orientations true, false, false encode as true, false, true.
            encoder.EncodeBit(current == previous);
            previous = current;
        }
        encoder.Draw(writer);
        return base.Contains(writer);
    }

    public override bool Contains(ByteReader reader)
    {
        int count = 0;
        if (!reader.Read(out count))
            return false;
        // Rejects a count that is negative or larger than the number of entries in scope, before
        // the list is allocated.
        if (count < 0 || count > renderContext.scope.Count())
            return false;
        orientations.Clear();
        // The list is pre-sized with false values so that entries can be assigned by index.
        orientations.AddRange(new bool[count]);
        bool current = true;
        RangeDecoder decoder = new RangeDecoder();
        if (!decoder.TryReadHeader(reader))
            return false;
        for (int index = 0; index < count; ++index)
        {
            // A false bit flips the running value, so starting from true, the bits true, false,
            // true decode to true, false, false.
            if (!decoder.DecodeDefaultBit())
                current = !current;
            orientations[index] = current;
        }
        decoder.Finish();
        return base.Contains(reader);
    }

    /// <summary>
    /// Maps an entry through the entry map and the accessor's index mapping to a three-dimensional
    /// position.
    /// </summary>
    private System.Numerics.Vector3 GetPosition(int entry)
    {
        int index = entryIndices[entry];
        return accessor.ReadVector3(accessor.MapIndex(index));
    }

    /// <summary>
    /// Reads an entry's first two components; with 2 components, entry 3 reads offsets 6 and 7.
    /// </summary>
    private System.Numerics.Vector2 GetTexCoord(int entry, IntView data)
    {
        int offset = entry * componentCount;
        return new System.Numerics.Vector2((float)data[offset], (float)data[offset + 1]);
    }

    /// <summary>
    /// The neighbours are the next and previous corners of the triangle, mapped to entries through
    /// the vertex indices. The projection is used only when both entries come before entryIndex, so
    /// their values in data are already final.
    /// </summary>
    private void ComputePrediction(bool encoding, int corner, IntView data, int entryIndex)
    {
        int nextCorner = renderContext.GetSourceInfo().NextCorner(corner);
        int previousCorner = renderContext.GetSourceInfo().PreviousCorner(corner);
        int nextVertex = renderContext.GetSourceInfo().GetVertex(nextCorner);
        int previousVertex = renderContext.GetSourceInfo().GetVertex(previousCorner);
        int nextEntry = renderContext.indices[nextVertex];
        int previousEntry = renderContext.indices[previousVertex];
        if (previousEntry < entryIndex && nextEntry < entryIndex)
        {
            System.Numerics.Vector2 nextCoord = GetTexCoord(nextEntry, data);
            System.Numerics.Vector2 previousCoord = GetTexCoord(previousEntry, data);
            // Equal neighbour coordinates leave no edge direction, so their shared coordinate
            // becomes the prediction.
            if (previousCoord == nextCoord)
            {
                predicted[0] = (int)previousCoord.X;
                predicted[1] = (int)previousCoord.Y;
            }
            else
            {
                System.Numerics.Vector3 tipPosition = GetPosition(entryIndex);
                System.Numerics.Vector3 nextPosition = GetPosition(nextEntry);
                System.Numerics.Vector3 edge = GetPosition(previousEntry) - nextPosition;
                System.Numerics.Vector3 toTip = tipPosition - nextPosition;
                float edgeLengthSquared = System.Numerics.Vector3.Dot(edge, edge);
                // Example: with next at (0,0,0), previous at (2,0,0) and tip at (1,1,0), along is
                // 2/4 = 0.5 and across is sqrt(1/4) = 0.5. With coordinates next (0,0) and
                // previous (4,0), the base is (2,0) and the offset is (2,0), so the candidates are
                // (2,2) and (2,-2).
                float along = System.Numerics.Vector3.Dot(edge, toTip) / edgeLengthSquared;
                float across = (float)System.Math.Sqrt((double)((toTip - edge * along).LengthSquared() / edgeLengthSquared));
                System.Numerics.Vector2 coordEdge = previousCoord - nextCoord;
                float baseX = coordEdge.X * along + nextCoord.X;
                float offsetX = coordEdge.X * across;
                float baseY = coordEdge.Y * along + nextCoord.Y;
                float offsetY = coordEdge.Y * across;
                System.Numerics.Vector2 result;
                if (encoding)
                {
                    System.Numerics.Vector2 candidateA = new System.Numerics.Vector2(baseX - offsetY, baseY + offsetX);
                    System.Numerics.Vector2 candidateB = new System.Numerics.Vector2(baseX + offsetY, baseY - offsetX);
                    System.Numerics.Vector2 actual = GetTexCoord(entryIndex, data);
                    System.Numerics.Vector2 difference = actual - candidateA;
                    float distanceA = difference.LengthSquared();
                    difference = actual - candidateB;
                    // Ties choose candidateB and record false.
                    if ((double)distanceA < (double)difference.LengthSquared())
                    {
                        result = candidateA;
                        orientations.Add(true);
                    }
                    else
                    {
                        result = candidateB;
                        orientations.Add(false);
                    }
                }
                else
                {
                    // Pops the most recently appended bit. This lines up because the encoder
                    // appended the bits while walking entries in the reverse order.
                    bool orientation = orientations[orientations.Count - 1];
                    orientations.RemoveAt(orientations.Count - 1);
                    result = !orientation ? new System.Numerics.Vector2(baseX + offsetY, baseY - offsetX) : new System.Numerics.Vector2(baseX - offsetY, baseY + offsetX);
                }
                // Rounds half up to the nearest integer, so 2.5 becomes 3 and -2.5 becomes -2.
                predicted[0] = (int)System.Math.Floor((double)(result.X + 0.5f));
                predicted[1] = (int)System.Math.Floor((double)(result.Y + 0.5f));
            }
        }
        else
        {
            int sourceOffset = 0;
            if (previousEntry < entryIndex)
                sourceOffset = previousEntry * componentCount;
            if (nextEntry < entryIndex)
                sourceOffset = nextEntry * componentCount;
            else if (entryIndex > 0)
                sourceOffset = (entryIndex - 1) * componentCount;
            else
            {
                // Entry 0 has no earlier entry to copy from, so its prediction is all zeros.
                for (int index = 0; index < componentCount; ++index)
                    predicted[index] = 0;
                return;
            }
            // Copies every component of an earlier entry as the prediction.
            for (int index = 0; index < componentCount; ++index)
                predicted[index] = data[sourceOffset + index];
        }
    }
}
