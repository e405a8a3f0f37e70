/// <summary>
/// Pairs a DocumentFormat source with a format object; the one-argument constructor fills the
/// format with a new NAudio WaveFormat.
/// </summary>
internal sealed class AudioSourceHolder
{
    public readonly DocumentFormat Source;

    public readonly object Format;

    public AudioSourceHolder(DocumentFormat source)
    {
        this.Source = source;
        this.Format = new NAudio.Wave.WaveFormat();
    }

    public AudioSourceHolder(DocumentFormat source, object format)
    {
        this.Source = source;
        this.Format = format;
    }
}
