namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// What a signing run hands back: the output file's name, a stream, or nothing.
    /// </summary>
    public enum OutputType
    {
        None,
        String,
        Stream
    }
}
