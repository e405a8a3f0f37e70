/// <summary>
/// Creates a DigitalSignature2.
/// </summary>
internal interface IStyleFactory
{
    DigitalSignature2 Create();
}
