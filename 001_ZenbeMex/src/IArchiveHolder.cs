/// <summary>
/// Exposes an AsnObject through Archive, and IArchive builds on it.
/// </summary>
internal interface IArchiveHolder
{
    AsnObject Archive();
}
