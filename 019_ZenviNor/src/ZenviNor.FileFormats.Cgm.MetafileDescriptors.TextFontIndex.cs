/*
 * Parses a name-value record from a byte stream through three child matchers. A text decoder
 * supplies the current record's name, and two text sinks supply its value. Three ASCII prefixes
 * are registered, and suffix matching always succeeds at once with an empty suffix, so it consumes
 * no bytes. Notify receives events from the children and fills currentContext. ResetState creates
 * the context and the stack, which are null until then, and re-enables the decoder, so it must run
 * before parsing.
 */
using System.Collections;

internal sealed class ProtocolStreamHandler : SafeInvoker, IStackHolder
{
    private NameValuePair currentContext;

    private Stack stack;

    public ProtocolStreamHandler(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        suffixes = new byte[0][];
        prefixes =
            new[]
            {
                System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923318997)),
                System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)),
                System.Text.Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))
            };

        var children = new ArrayList();

        children.Add(new AsciiTextDecoder(this, settings.GetPayload()));
        children.Add(new AsciiTextSink(settings, this));
        // Both sinks report to the same handler and write the same value field, so whichever
        // reports last sets the value.
        children.Add(new AsciiTextSink(settings, this));

        SetChildren((PatternNode[])children.ToArray(typeof(PatternNode)));
    }

    public NameValuePair GetCurrentContext()
    {
        return currentContext;
    }

    public void SetCurrentContext(NameValuePair value)
    {
        currentContext = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Stack GetStack()
    {
        return stack;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStack(Stack value)
    {
        stack = value;
    }

    /// <summary>
    /// Resets the state of the handler.
    /// </summary>
    public override void ResetState()
    {
        // A new context on each reset keeps values from the previous record from carrying over
        // into the next.
        currentContext = new NameValuePair();
        stack = new Stack();

        ((AsciiTextDecoder)GetChildren()[0]).SetEnabled(true);

        base.ResetState();
    }

    /// <summary>
    /// Matches an empty suffix at the specified position.
    /// </summary>
    /// <param name="position">The position</param>
    /// <param name="suffix">The matched suffix</param>
    /// <param name="endPosition">The end position</param>
    /// <returns>Always true</returns>
    protected override bool TryMatchSuffix(int position, out byte[] suffix, out int endPosition)
    {
        endPosition = position;
        suffix = new byte[0];
        return true;
    }

    /// <summary>
    /// Advances the index.
    /// </summary>
    /// <param name="position">The position</param>
    protected override void AdvanceIndex(int position)
    {
        base.AdvanceIndex(position);
    }

    /// <summary>
    /// Event processing
    /// </summary>
    /// <param name="sender">Event sender</param>
    public override void Notify(object sender)
    {
        if (sender is AsciiTextDecoder decoder)
        {
            // Unless ResetState or SetCurrentContext has set it, currentContext is null here and
            // this call throws NullReferenceException.
            currentContext.SetName(decoder.GetText());
        }
        else if (sender is AsciiTextSink sink)
        {
            currentContext.SetValue(sink.GetText());
            // Each value assignment also resets the kind to the default RecordKind6 value.
            currentContext.SetKind(default(RecordKind6));
        }

        base.Notify(sender);
    }
}
