/// <summary>
/// Value node that encodes a FlaggedEquatable into bytes.
/// </summary>
internal interface IEncodedValue : ValueNode
{
    byte[] Encode(FlaggedEquatable value);
}
