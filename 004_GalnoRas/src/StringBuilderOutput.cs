/*
 * Sends search text output into a caller-supplied StringBuilder by appending each written piece.
 */
using System.Diagnostics;
using System.Text;
using GalnoRas.Search.Options;

internal sealed class StringBuilderOutput : SearchTextWriter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StringBuilder builder;
    public StringBuilderOutput(StringBuilder builder, OutputFormat format, string first, string second) : base(format, first, second)
    {
        this.builder = builder;
    }
    /// <summary>
    /// Does nothing, so the builder keeps its text for the caller.
    /// </summary>
    public override void Dispose()
    {
    }
    protected override void WriteText(string text)
    {
        builder.Append(text);
    }
}
