internal sealed partial class ContentWriter2
{
    /// <summary>
    /// Starts as Initial; the constructor also sets it explicitly.
    /// </summary>
    private ContentWriter2.WriterState state;
    /// <summary>
    /// Reads characters from the source string given to the constructor.
    /// </summary>
    private readonly CharacterStream reader;
    private readonly System.Text.StringBuilder textBuffer = new System.Text.StringBuilder();
    private readonly StyleSet3 styles;
    /// <summary>
    /// Text, name, value and result each get their own StringBuilder, created once with the writer.
    /// </summary>
    private readonly System.Text.StringBuilder nameBuffer = new System.Text.StringBuilder();
    private NamedDescriptor currentDescriptor;
    private RunState currentRun;
    private bool hasContent;
    private bool isFinished;
    private readonly System.Text.StringBuilder valueBuffer = new System.Text.StringBuilder();
    private readonly System.Text.StringBuilder resultBuffer = new System.Text.StringBuilder();
    private FieldContext fieldContext;
    /// <summary>
    /// Starts empty rather than null.
    /// </summary>
    private string pendingText = string.Empty;

    /// <summary>
    /// styleSet is stored as given, and no argument is checked for null here.
    /// </summary>
    internal ContentWriter2(string source, StyleSet3 styleSet)
    {
        reader = new CharacterStream(source);
        state = ContentWriter2.WriterState.Initial;
        styles = styleSet;
    }
}
