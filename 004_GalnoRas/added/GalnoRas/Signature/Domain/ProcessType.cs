namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// The kind of process a signature operation runs.
    /// </summary>
    public enum ProcessType
    {
        Sign,

        Search,

        Update,

        Delete,

        Preview,

        DigitalSignatureCreate,

        DigitalSignatureDelete
    }
}
