/// <summary>
/// Supplies a lookup table to its callers as a raw byte array.
/// </summary>
internal interface IBinaryProvider
{
    byte[] GetLookupTable();
}
