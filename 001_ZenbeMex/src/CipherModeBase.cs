/// <summary>
/// Sealed subclass that hands its dispatcher, nonce and handler unchanged to LayoutBase3.
/// </summary>
internal sealed class CipherModeBase : LayoutBase3
{
    internal CipherModeBase(TokenDispatcher dispatcher, Nonce nonce, KeyedDispatchHandler2 handler) : base(dispatcher, nonce, handler) { }
}
