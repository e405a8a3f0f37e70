/// <summary>
/// Reports whether verification succeeded.
/// </summary>
internal sealed class SignatureValidator : SingletonBase<SignatureValidator>, IVerifier
{
    public bool Validate(VerifyOptionsHolder holder)
    {
        // The outcome is taken as is from IsValid; no checks run here.
        return holder.VerifyOptions.IsValid;
    }
}
