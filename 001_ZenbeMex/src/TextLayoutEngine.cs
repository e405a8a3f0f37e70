/*
 * Each instance lays out text from one input string, wrapped in a TextSource, and starts in Start
 * mode with the given evaluation context. Separate builders hold text, tokens, names and values.
 * Flags and states track escaping, completion, formatting, rendering and the page.
 */
using System.Text;

internal sealed partial class TextLayoutEngine
{
    internal TextLayoutEngine(string d, EvalContext e)
    {
        source = new TextSource(d);
        mode = TextLayoutEngine.LayoutMode.Start;
        context = e;
        return;
    }


    private readonly System.Text.StringBuilder textBuffer = new System.Text.StringBuilder();


    TextLayoutEngine.LayoutMode mode;


    readonly TextSource source;


    readonly EvalContext context;


    FormatState formatState;


    private readonly System.Text.StringBuilder tokenBuffer = new System.Text.StringBuilder();


    RenderState3 renderState;


    bool isEscaped;


    bool isComplete;


    PageState pageState;


    private readonly System.Text.StringBuilder nameBuffer = new System.Text.StringBuilder();


    private readonly System.Text.StringBuilder valueBuffer = new System.Text.StringBuilder();


    /// <summary>
    /// Starts as an empty string rather than null.
    /// </summary>
    string pendingText = string.Empty;
}
