/// <summary>
/// Accepts a ByteBuffer through one Accept method.
/// </summary>
internal interface IVisitorTarget {
    void Accept(ByteBuffer buffer);
}
