namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How the text of a stamp line is repeated around it.
    /// </summary>
    public enum StampTextRepeatType
    {
        None,
        NoTextRepeat,
        FullTextRepeat,
        RepeatWithTruncation
    }
}
