/*
 * Checks that every search option filed under one signature type is an instance of T. Initialize
 * starts enabled. For each option of that type that fails the as-T cast, it disables the component
 * and shows a message naming the option's actual type and the expected type.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SearchTypeValidator<T> : ComponentBase where T : class
{

    private SearchOptionsCollection searchOptionsCollection;

    private SignatureType signatureType;

    public SearchTypeValidator(SearchOptionsCollection collection, SignatureType type)
    {
        this.SetSearchOptions(collection);
        this.SetSignatureType(type);
    }

    private SearchOptionsCollection GetSearchOptions()
    {
        return this.searchOptionsCollection;
    }

    private void SetSearchOptions(SearchOptionsCollection value)
    {
        this.searchOptionsCollection = value;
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
        // Reset first, so the state reflects only the current collection. With no options of this
        // type, the component stays enabled.
        this.IsEnabled(true);
        foreach (SearchOptions searchOption in this.GetSearchOptions().GetOptionsOfSignatureType(this.GetSignatureType()))
        {
            if (searchOption as T == null)
            {
                this.IsEnabled(false);
                // Each mismatch shows its own message, and a single mismatch is enough to leave
                // the component disabled.
                this.ShowMessage(StringDecryptor.GetString(-2029205503), new string[] { searchOption.GetType().ToString(), typeof(T).ToString() });
            }
        }
    }
}
