/*
 * Collects the input bytes it advances over as ASCII text while a pattern match runs, and on
 * completion publishes that text through GetText.
 */
using System.Text;

internal sealed class AsciiStringBuilder : SafeInvoker
{
    private string text;

    private StringBuilder builder;

    public AsciiStringBuilder(BufferSettings settings, SafeInvoker parent) : base(settings, parent)
    {
        // One terminator and three prefixes, each the ASCII bytes of a resource string; the node
        // has no children.
        terminators = new[]{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711928))};
        prefixes = new[]{Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923318997)), Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330462)), Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923330412))};
        SetChildren(new PatternNode[]{});
    }

    public string GetText()
    {
        return text;
    }

    public void SetText(string value)
    {
        text = value;
    }

    public override void ResetState()
    {
        text = null;
        // The builder exists only after this runs, so ResetState must come before any AdvanceIndex
        // call.
        builder = new StringBuilder();
        base.ResetState();
    }

    protected override void AdvanceIndex(int index)
    {
        // ASCII decoding turns any byte above 127 into '?'.
        builder.Append(Encoding.ASCII.GetString(new[]{input[index]}));
        base.AdvanceIndex(index);
    }

    public override void Notify(object sender)
    {
        base.Notify(sender);
    }

    protected override void OnComplete()
    {
        text = builder.ToString();
        base.OnComplete();
    }
}
