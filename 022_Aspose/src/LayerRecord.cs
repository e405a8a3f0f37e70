/*
 * A mutable record of layer data: columns, rows, depth and layer count, a checksum and data
 * length, color entries, index and weight lists, flags, a revision and a mode. Each field has a
 * plain getter and setter. No setter checks its value or ties it to another field, and any field
 * left unset keeps its type's default of zero or null.
 */
using System.Collections.Generic;

internal sealed class LayerRecord
{
    private int columns;

    private int rows;

    private int depth;

    private int layers;

    private uint checksum;

    private uint dataLength;

    /// <summary>
    /// The array is stored by reference, so changes made through the caller's array, or through the
    /// array GetEntries returns, show up in this record.
    /// </summary>
    private ColorEntry2[] entries;

    private uint flags;

    /// <summary>
    /// The indices and weights lists are kept by reference as well, and nothing requires their
    /// counts to match each other or any dimension field.
    /// </summary>
    private IList<int> indices;

    private IList<float> weights;

    private uint revision;

    private int mode;

    public LayerRecord()
    {
    }

    public int GetColumns()
    {
        return columns;
    }

    public void SetColumns(int value)
    {
        columns = value;
    }

    public int GetRows()
    {
        return rows;
    }

    public void SetRows(int value)
    {
        rows = value;
    }

    public int GetDepth()
    {
        return depth;
    }

    public void SetDepth(int value)
    {
        depth = value;
    }

    public int GetLayers()
    {
        return layers;
    }

    public void SetLayers(int value)
    {
        layers = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public uint GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(uint value)
    {
        dataLength = value;
    }

    public ColorEntry2[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(ColorEntry2[] value)
    {
        entries = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public IList<int> GetIndices()
    {
        return indices;
    }

    public void SetIndices(IList<int> value)
    {
        indices = value;
    }

    public IList<float> GetWeights()
    {
        return weights;
    }

    public void SetWeights(IList<float> value)
    {
        weights = value;
    }

    public uint GetRevision()
    {
        return revision;
    }

    public void SetRevision(uint value)
    {
        revision = value;
    }

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }
}
