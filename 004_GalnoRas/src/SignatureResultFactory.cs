/*
 * Supplies signature settings for a document. When the operation's document instance implements
 * ISignatureHost, its Settings() result is returned. Otherwise, or when that result is null, a new
 * SignatureInfo is returned, so the result is never null.
 */
using GalnoRas.Signature;

internal sealed class SignatureResultFactory : TypeCache<SignatureResultFactory>, ISignatureFactory {
    public SignatureInfo CreateSignature(SignatureOperation context, SignatureSettings settings, bool turnPolicyRemarks) {
        SignatureInfo result = null;
        ISignatureHost presentation = context.GetDocument().GetInstance() as ISignatureHost;
        if (presentation != null) {
            result = GetConfigurationBase(presentation, settings);
        }
        if (result == null) {
            result = new SignatureInfo();
        }
        return result;
    }

    private SignatureInfo GetConfigurationBase(ISignatureHost presentation, SignatureSettings settings) {
        return presentation.Settings();
    }
}
