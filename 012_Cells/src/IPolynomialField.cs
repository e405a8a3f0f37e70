/// <summary>
/// Key chain that also exposes an IPolynomial.
/// </summary>
internal interface IPolynomialField : IKeyChain, IKeyPart
{
    IPolynomial Polynomial();
}
