/// <summary>
/// ByteSink that also parses blocks and can report a recovered message.
/// </summary>
internal interface EngineBase : ByteSink
{
    bool IsMessageRecovered();
    byte[] GetRecoveredMessage();
    void ParseBlock(byte[] block);
}
