/// <summary>
/// Plain holder of ten values: eight numeric fields and two arrays, each behind a getter and a
/// setter with no validation or side effects. The arrays are stored and returned as the same
/// references, never copied, so a change made through a returned array is seen by everything that
/// uses this table.
/// </summary>
internal sealed class HuffmanTable
{
    private int mode;
    private int index;
    private int count;
    private int limit;
    private uint checksum;
    private int level;
    private double weight;
    private uint mask;
    private ImageCodecParameters[] nodes;
    private double[] values;

    public int GetMode()
    {
        return mode;
    }

    public void SetMode(int value)
    {
        mode = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }

    public int GetLimit()
    {
        return limit;
    }

    public void SetLimit(int value)
    {
        limit = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public double GetWeight()
    {
        return weight;
    }

    public void SetWeight(double value)
    {
        weight = value;
    }

    public double[] GetValues()
    {
        return values;
    }

    public void SetValues(double[] value)
    {
        values = value;
    }

    public uint GetMask()
    {
        return mask;
    }

    public void SetMask(uint value)
    {
        mask = value;
    }

    /// <summary>
    /// Returns the stored array itself, including null if null was set.
    /// </summary>
    public ImageCodecParameters[] GetNodes()
    {
        return nodes;
    }

    public void SetNodes(ImageCodecParameters[] value)
    {
        nodes = value;
    }
}
