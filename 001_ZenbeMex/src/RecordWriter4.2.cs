/// <summary>
/// Writes a named record from the hyphenation options, or writes nothing when ajue() is true. The
/// size field is 40 plus the lengths of ajtx and ajty. For example, lengths 4 and 6 give 50. Both
/// arrays follow twelve zero bytes.
/// </summary>
internal sealed class RecordWriter4
{
    public RecordWriter4()
    {
    }

    internal static void WriteRecord(Emitter emitter, string name, HyphenationOptions2 options)
    {
        if (options.ajue())
        {
            return;
        }

        emitter.cbsl(name);
        emitter.cbsn(1);
        var recordSize = 40 + options.ajtx.Length + options.ajty.Length;
        emitter.cbsn(recordSize);  //record Size
        emitter.cbsn(1);
        emitter.cbsn(options.ajtz + 32768);
        emitter.cbsn(options.ajua);
        emitter.cbsn(options.ajtx.Length);
        emitter.cbsn(options.ajty.Length);
        emitter.cbsk(new byte[12]);

        emitter.cbsk(options.ajtx);
        emitter.cbsk(options.ajty);
        emitter.cbss();
    }
}
