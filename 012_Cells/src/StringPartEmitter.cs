/// <summary>
/// Emits its stored string to a MarkupWriter with thl and then calls thk; the text is set once at
/// construction.
/// </summary>
internal sealed class StringPartEmitter : WriterBase3
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private string text;

    internal StringPartEmitter(string text)
    {
        this.text = text;
    }

    internal override void Emit(MarkupWriter writer)
    {
        writer.thl(this.text);
        writer.thk();
    }
}
