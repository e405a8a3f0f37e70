/// <summary>
/// Marks an ASN.1 type that encodes as one of several alternatives (a CHOICE).
/// </summary>
internal interface IAsn1Choice
{
}
