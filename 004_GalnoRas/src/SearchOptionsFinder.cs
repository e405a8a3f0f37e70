/*
 * Checks that every search option registered for one signature type has the expected options type,
 * and switches the component off when any does not.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
internal sealed class SearchOptionsFinder<TOptions> : EnabledComponent where TOptions : class
{
    private SearchOptionsCollection options;
    private SignatureType signatureType;
    public SearchOptionsFinder(SearchOptionsCollection options, SignatureType signatureType)
    {
        this.SetOptions(options);
        this.SetSignatureType(signatureType);
    }
    private SearchOptionsCollection GetOptions()
    {
        return this.options;
    }
    private void SetOptions(SearchOptionsCollection value)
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
    /// The component is switched back on first, so a previous failed check does not carry over.
    /// With no options it stays enabled. Each mismatching option disables it and logs one warning
    /// naming the actual and the expected type, so several mismatches give several entries.
    /// </summary>
    public override void Reset()
    {
        this.SetEnabled(true);
        foreach (SearchOptions current in this.GetOptions().GetOptionsFor(this.GetSignatureType()))
        {
            if ((current as TOptions) != null)
            {
                continue;
            }
            this.SetEnabled(false);
            this.LogFormat("GALNORAS.SIGNATURE.PROVIDER.WRONGOPTIONTYPE", new string[]
            {
                current.GetType().ToString(),
                typeof(TOptions).ToString()
            });
        }
    }
}
