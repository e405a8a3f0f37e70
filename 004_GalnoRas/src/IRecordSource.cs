/// <summary>
/// Gives first and last IItemCollection2 and finds DerOctets2 by name or by ObjectIdentifier.
/// </summary>
internal interface IRecordSource
{
    IItemCollection2 First();

    IItemCollection2 Last();

    DerOctets2 FindByName(string p0);

    DerOctets2 FindByCue(ObjectIdentifier p0);
}
