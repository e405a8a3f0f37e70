internal sealed class PassthroughTable : IJaggedShortProcessor
{
    public PassthroughTable()
    {
    }

    public short[][] ProcessJagged(short[][] value)
    {
        return value;
    }
}
