/// <summary>
/// Holds a two-dimensional int histogram and a uint array for Json.NET; opt-in serialization writes
/// just these two fields, and the accessors share the arrays rather than copying them.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class HistogramProfile
{
    [Newtonsoft.Json.JsonProperty]
    private int[,] histogram;

    [Newtonsoft.Json.JsonProperty]
    private uint[] oprof;

    public int[,] GetHistogram()
    {
        return histogram;
    }

    public void SetHistogram(int[,] value)
    {
        histogram = value;
    }

    public uint[] GetOutputProfile()
    {
        return oprof;
    }

    public void SetOutputProfile(uint[] value)
    {
        oprof = value;
    }
}
