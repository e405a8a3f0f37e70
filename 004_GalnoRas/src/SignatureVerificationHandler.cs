/// <summary>
/// Implements IVerifier by delegating to the binding's source. Verify2 returns its cbzj result and
/// GetVerifyOptions returns its cbyv list. Each call fetches GetSource() anew, so a null binding
/// throws.
/// </summary>
internal sealed class SignatureVerificationHandler : TypeCache<SignatureVerificationHandler>, IVerifier
{
    #region Public methods

    public bool Verify2(StyleSourceBinding binding)
    {
        return binding.GetSource().cbzj();
    }

    public System.Collections.Generic.List<GalnoRas.Signature.Options.VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().cbyv();
    }

    public bool VerifyAt(StyleSourceBinding binding, int index, object data, GalnoRas.Signature.Options.VerifyOptions options)
    {
        return default;
    }

    #endregion
}
