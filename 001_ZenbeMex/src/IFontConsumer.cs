/// <summary>
/// Receives an IFontHandler through its single Accept method.
/// </summary>
internal interface IFontConsumer {
    void Accept(IFontHandler handler);
}
