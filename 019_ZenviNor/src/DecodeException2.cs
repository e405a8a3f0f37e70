/// <summary>
/// Exception that carries an integer level alongside its message. The Message property passes the
/// base message and the level plus one to string.Format with a fixed format string.
/// </summary>
internal sealed class DecodeException2 : System.Exception
{
    private int level;
    internal DecodeException2(string message, int level)
        : base(message)
    {
        SetLevel(level);
    }
    internal int GetLevel()
    {
        return level;
    }
    internal void SetLevel(int value)
    {
        level = value;
    }
    public override string Message
    {
        get
        {
            string format = "{0} {message.last.bytes.decompressed.unexpected(1)}";
            return string.Format(format, base.Message, GetLevel() + 1);
        }
    }
}
