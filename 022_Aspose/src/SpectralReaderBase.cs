/// <summary>
/// Base for readers that return count double values from a dkr reader.
/// </summary>
internal abstract class SpectralReaderBase
{
    internal int ComponentCount;

    protected SpectralReaderBase()
    {
    }

    internal abstract double[] ReadValues(dkr reader, int count);
}
