/// <summary>
/// Hands out a primary ContentEncryptor and a secondary TypedValueEnvelope.
/// </summary>
internal interface IResourceProvider2 {
    ContentEncryptor GetPrimary();
    TypedValueEnvelope GetSecondary();
}
