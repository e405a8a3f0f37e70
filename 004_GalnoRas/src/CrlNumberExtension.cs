/// <summary>
/// Reads the wrapped octet string as a positive big number and prints it after a "CRLNumber: "
/// label.
/// </summary>
internal sealed class CrlNumberExtension : OctetStringWrapper
{
    #region Public methods

    public BigNumber GetCrlNumber()
    {
        return ToPositiveBigInteger();
    }

    public override string ToString()
    {
        return "CRLNumber: " + GetCrlNumber();
    }

    #endregion
}
