namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Kind of a document path.
    /// </summary>
    public enum PathType
    {
        Undefined,
        LocalPath,
        NetworkPath
    }
}
