/// <summary>
/// Checks that the record carries the expected type signature.
/// </summary>
internal sealed class HeaderValidator : RecordReader8
{
    public HeaderValidator()
    {
        // cad is cleared at construction, before any record is read.
        this.cad = false;
    }

    /// <summary>
    /// Throws when the signature is anything other than LutAToB, so only that record type is
    /// accepted.
    /// </summary>
    protected override void Validate()
    {
        if (this.dre != ColorSpaceSignature.LutAToB)
        {
            throw new DataException();
        }
    }
}
