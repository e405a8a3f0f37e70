/*
 * Checks that every signing option of one signature type in a collection is an instance of T, and
 * disables the component if any is not. The collection and signature type are fixed at
 * construction through private setters. The check runs each time Reset is called.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignOptionsTypeCheck<T> : EnabledComponent where T : class
{
    private SignOptionsCollection collection;
    private SignatureType signatureType;

    public SignOptionsTypeCheck(SignOptionsCollection collection, SignatureType signatureType)
    {
        SetCollection(collection);
        SetSignatureType(signatureType);
    }

    private SignOptionsCollection GetCollection()
    {
        return collection;
    }

    private void SetCollection(SignOptionsCollection collection)
    {
        this.collection = collection;
    }

    private SignatureType GetSignatureType()
    {
        return signatureType;
    }

    private void SetSignatureType(SignatureType signatureType)
    {
        this.signatureType = signatureType;
    }

    public override void Reset()
    {
        // The component is re-enabled first so an earlier failure doesn't persist. Each mismatch
        // disables it again and logs the actual and expected type names, so three wrong options
        // produce three log entries. If there are no options, the component stays enabled.
        SetEnabled(true);
        foreach (SignOptions options in GetCollection().GetSignaturesOfType(GetSignatureType()))
        {
            if (!(options is T))
            {
                SetEnabled(false);
                LogFormat("GALNORAS.SIGNATURE.PROVIDER.WRONGOPTIONTYPE", new string[] { options.GetType().ToString(), typeof(T).ToString() });
            }
        }
    }
}
