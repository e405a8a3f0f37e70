/*
 * Checks that every verify option registered for one signature type is an instance of TOptions.
 * Initialize starts enabled and disables itself on any mismatch, showing a message with the actual
 * and expected type names.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class VerifyOptionsTypeValidator<TOptions> : ComponentBase where TOptions : class
{
    private VerifyOptionsCollection options;
    private SignatureType signatureType;

    public VerifyOptionsTypeValidator(VerifyOptionsCollection options, SignatureType signatureType)
    {
        this.SetOptions(options);
        this.SetSignatureType(signatureType);
    }

    private VerifyOptionsCollection GetOptions()
    {
        return this.options;
    }

    private void SetOptions(VerifyOptionsCollection value)
    {
        this.options = value;
    }

    private SignatureType GetSignatureType()
    {
        return this.signatureType;
    }

    private void SetSignatureType(SignatureType value)
    {
        this.signatureType = value;
    }

    /// <summary>
    /// With no options for the type the check stays enabled. Each mismatched option shows its own
    /// message, and a later matching option does not re-enable the check.
    /// </summary>
    public override void Initialize()
    {
        this.IsEnabled(true);
        foreach (VerifyOptions verifyOptions in this.GetOptions().GetOptionsForSignatureType(this.GetSignatureType()))
        {
            if (verifyOptions as TOptions == null)
            {
                this.IsEnabled(false);
                this.ShowMessage(StringDecryptor.GetString(-2029205503), new string[2]
                {
                    verifyOptions.GetType().ToString(),
                    typeof (TOptions).ToString()
                });
            }
        }
    }
}
