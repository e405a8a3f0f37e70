/// <summary>
/// A Canvas whose ComputedData is built on first read by merging the PathData of every
/// ChannelDescriptor in its layer list into one PathData. Each layer's points pass through the
/// transform from that layer's apcn(). Its contour ends are shifted by the points already merged,
/// so each contour still points at its own points. The merge runs once, under a lock and guarded by
/// the merged flag. Assigning ComputedData stores the data directly and also marks it merged, and
/// layers added after the first read are not merged in.
/// </summary>
internal sealed class MergedLayerSet : Canvas
{
    private ItemList2 layers;
    private bool merged;
    private object syncRoot = new object();

    internal MergedLayerSet()
    {
        layers = new ItemList2();
    }

    /// <summary>
    /// Reading ComputedData here runs the merge if it has not run yet; the copy is a plain Canvas,
    /// not a MergedLayerSet.
    /// </summary>
    internal Canvas CloneStructure()
    {
        Canvas result = new Canvas();
        foreach (IAffineMatrix item in this.ComputedData.aefn())
        {
            result.ComputedData.aefn().Add(item);
        }

        result.aeyk(attt());
        result.aeyl(aeyl());
        result.aeyk(attv());
        result.aeyk(attu());
        result.aeym(aeym());
        result.aeyn(aeyn());

        return result;
    }

    public ItemList2 GetLayers()
    {
        return layers;
    }

    internal override ResultFactory ComputedData
    {
        get
        {
            // Checked once outside the lock to avoid locking after the merge, and again inside so
            // that two threads cannot both merge.
            if (merged == false)
            {
                PathData result;
                int pointIndex;
                PathData source;
                int vertexCount;
                int contourIndex;
                int contourCount;

                lock (syncRoot)
                {
                    if (merged == false)
                    {
                        vertexCount = 0;
                        contourCount = 0;

                        // The first pass only sums point and contour counts, so each array of the
                        // result is allocated once at full size.
                        foreach (ChannelDescriptor layer in GetLayers())
                        {
                            vertexCount += ((PathData)(object)layer.hkw().ComputedData).PointCount;
                            contourCount += ((PathData)(object)layer.hkw().ComputedData).Capacity;
                        }

                        result = PathData.CreateEmpty();
                        result.XCoords = new double[vertexCount];
                        result.YCoords = new double[vertexCount];
                        result.PointFlags = new byte[vertexCount];
                        result.SmoothFlags = new bool[vertexCount];
                        result.ClosedFlags = new bool[vertexCount];
                        result.ContourEnds = new ushort[contourCount];

                        ExportSettings transform;

                        foreach (ChannelDescriptor layer in GetLayers())
                        {
                            transform = layer.apcn();
                            source = (PathData)(object)layer.hkw().ComputedData;
                            for (pointIndex = 0; pointIndex < source.PointCount; pointIndex++)
                            {
                                double x;
                                double y;
                                transform.adpp(source.XCoords[pointIndex], source.YCoords[pointIndex], out x, out y);
                                // result.PointCount counts the points of earlier layers and is
                                // raised only after this layer, so it serves as the write offset.
                                result.XCoords[pointIndex + result.PointCount] = x;
                                result.YCoords[pointIndex + result.PointCount] = y;
                                result.PointFlags[pointIndex + result.PointCount] = source.PointFlags[pointIndex];
                                result.SmoothFlags[pointIndex + result.PointCount] = source.SmoothFlags[pointIndex];
                                result.ClosedFlags[pointIndex + result.PointCount] = source.ClosedFlags[pointIndex];
                            }
                            for (contourIndex = 0; contourIndex < source.ContourEnds.Length; contourIndex++)
                            {
                                // Contour ends are point indices, so they are shifted by the
                                // points already merged: if the first layer has 10 points, a
                                // second-layer end of 4 becomes 14.
                                result.ContourEnds[contourIndex + result.Capacity] = (ushort)(result.PointCount + source.ContourEnds[contourIndex]);
                            }
                            result.PointCount += source.PointCount;
                            result.Capacity += source.Capacity;
                        }
                        aeyf = result;
                        merged = true;
                    }
                }
            }

            return aeyf;
        }
        set
        {
            // A value set here counts as merged, so the next read keeps it.
            aeyf = value;
            merged = true;
        }
    }

    internal override Canvas aeyj()
    {
        return new MergedLayerSet();
    }

    public override object Clone()
    {
        var clone = base.Clone() as MergedLayerSet;
        foreach (ChannelDescriptor layer in layers)
        {
            clone.layers.Add(layer);
        }
        clone.merged = merged;
        return clone;
    }
}
