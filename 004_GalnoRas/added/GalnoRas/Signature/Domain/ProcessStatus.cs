namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// State of a signing, verification or search process.
    /// </summary>
    public enum ProcessStatus
    {
        None,
        InProgress,
        Completed
    }
}
