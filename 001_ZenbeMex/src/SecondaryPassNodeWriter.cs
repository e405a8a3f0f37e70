/// <summary>
/// Single node writer, created on the first GetInstance call and reused after that. It writes only
/// when the context is a WordMlWriter with its secondary pass enabled, and it writes borders as a
/// character through ContentWriter.
/// </summary>
internal sealed class SecondaryPassNodeWriter : NodeWriter4
{
    private SecondaryPassNodeWriter()
    {
    }

    protected override bool ShouldWriteNode(IDocumentContext d)
    {
        WordMlWriter wordMlWriter = d as WordMlWriter;
        return wordMlWriter != null && wordMlWriter.IsSecondaryPassEnabled();
    }

    protected override void WriteBorder(MathCharacterSpec d, ElementWriter3 e)
    {
        ContentWriter.WriteCharacter(d, e);
    }

    internal static SecondaryPassNodeWriter GetInstance()
    {
        if (SecondaryPassNodeWriter.instance == null)
        {
            SecondaryPassNodeWriter.instance = new SecondaryPassNodeWriter();
        }
        return SecondaryPassNodeWriter.instance;
    }

    private static SecondaryPassNodeWriter instance;
}
