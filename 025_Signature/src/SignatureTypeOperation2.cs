/*
 * Checks that every sign option filed under one signature type is an instance of T. Initialize
 * starts enabled, then disables itself and shows a message with both type names for each option
 * that fails the as-T cast.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureTypeOperation2<T> : ComponentBase where T : class
{
    private SignatureOptionsCollection signOptionsCollection;

    private SignatureType signatureType;

    public SignatureTypeOperation2(SignatureOptionsCollection collection, SignatureType type)
    {
        this.SetSignOptions(collection);
        this.SetSignatureType(type);
    }

    private SignatureOptionsCollection GetSignOptions()
    {
        return this.signOptionsCollection;
    }

    private void SetSignOptions(SignatureOptionsCollection value)
    {
        this.signOptionsCollection = value;
    }

    private SignatureType GetSignatureType()
    {
        return this.signatureType;
    }

    private void SetSignatureType(SignatureType value)
    {
        this.signatureType = value;
    }

    public override void Initialize()
    {
        this.IsEnabled(true);
        // With no options of this type, nothing is checked and the component stays enabled.
        foreach (SignOptions signOption in this.GetSignOptions().GetOptionsOfType(this.GetSignatureType()))
        {
            if (signOption as T == null)
            {
                this.IsEnabled(false);
                this.ShowMessage(StringDecryptor.GetString(-2029205503), new string[] { signOption.GetType().ToString(), typeof(T).ToString() });
            }
        }
    }
}
