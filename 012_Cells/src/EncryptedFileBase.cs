/// <summary>
/// Exposes an opaque handle object and opens a Transport.
/// </summary>
internal interface EncryptedFileBase
{
    object GetHandle();
    Transport Open();
}
