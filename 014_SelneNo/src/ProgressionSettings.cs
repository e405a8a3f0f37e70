/*
 * Holds the settings for one progression entry: an index, a resolution, an order, layer and
 * precinct counts, and a band array. All are plain get/set pairs that do no validation.
 */
using SelneNo.FileFormats.Jpeg2000.OpenJpeg;
internal sealed class ProgressionSettings
{
    private int index;
    private uint resolution;
    private ProgressionOrder progressionOrder;
    private uint layerCount;
    private uint precinctCount;
    private InflateState[] bands;
    public ProgressionSettings()
    {
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public uint GetResolution()
    {
        return resolution;
    }

    public void SetResolution(uint value)
    {
        resolution = value;
    }

    public ProgressionOrder GetProgressionOrder()
    {
        return progressionOrder;
    }

    public void SetProgressionOrder(ProgressionOrder value)
    {
        progressionOrder = value;
    }

    public uint GetLayerCount()
    {
        return layerCount;
    }

    public void SetLayerCount(uint value)
    {
        layerCount = value;
    }

    public uint GetPrecinctCount()
    {
        return precinctCount;
    }

    public void SetPrecinctCount(uint value)
    {
        precinctCount = value;
    }

    public InflateState[] GetBands()
    {
        return bands;
    }

    /// <summary>
    /// Keeps the caller's array reference, so later changes to the array are visible through
    /// GetBands.
    /// </summary>
    public void SetBands(InflateState[] value)
    {
        bands = value;
    }
}
