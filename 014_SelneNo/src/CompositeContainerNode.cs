using System.Collections.Generic;
using System.Text;

/// <summary>
/// Composite node with a text scanner and two value nodes
/// </summary>
internal sealed class CompositeContainerNode : ChainedRuleBase, IValueStack
{
    #region Private Fields

    /// <summary>
    /// The current condition entry
    /// </summary>
    private ConditionEntry currentSink;

    /// <summary>
    /// Stack of values
    /// </summary>
    private Stack<double> goStack;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="CompositeContainerNode"/> class.
    /// </summary>
    /// <param name="context">The decode context.</param>
    /// <param name="parent">The parent rule.</param>
    public CompositeContainerNode(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        // No terminators are set, so matching relies only on the three keywords.
        this.Terminators = new byte[0][];
        this.Keywords = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312476153)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691213)),
            Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312691327))
        };
        // Child order matters: ResetState re-enables child 0 as the text scanner, followed by two
        // value nodes.
        var children = new List<PatternNode>();
        children.Add(new AsciiTextScanner(this, context.GetTextEncoding()));
        children.Add(new ValueNode(context, this));
        children.Add(new ValueNode(context, this));
        this.SetChildren(children.ToArray());
    }
    #endregion

    /// <summary>
    /// Gets the current condition entry.
    /// </summary>
    /// <returns>The current condition entry.</returns>
    public ConditionEntry GetCurrentSink()
    {
        return this.currentSink;
    }

    /// <summary>
    /// Sets the current condition entry.
    /// </summary>
    /// <param name="value">The condition entry.</param>
    public void SetCurrentSink(ConditionEntry value)
    {
        this.currentSink = value;
    }

    /// <summary>
    /// Gets the value stack.
    /// </summary>
    /// <returns>The value stack.</returns>
    public Stack<double> GetStack()
    {
        return this.goStack;
    }

    /// <summary>
    /// Sets the value stack.
    /// </summary>
    /// <param name="value">The value stack.</param>
    public void SetStack(Stack<double> value)
    {
        this.goStack = value;
    }

    /// <summary>
    /// Resets the state
    /// </summary>
    public override void ResetState()
    {
        // A fresh entry and empty stack are created here; Accept dereferences currentSink, so
        // ResetState must run before any Accept.
        this.currentSink = new ConditionEntry();
        this.goStack = new Stack<double>();
        // The text scanner is re-enabled on every reset so each pass can read text again.
        this.GetChildren()[0].SetEnabled(true);
        base.ResetState();
    }

    /// <summary>
    /// Tries to match at the specified index
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>Always true</returns>
    protected override bool TryMatch(int index, out byte[] handle, out int slot)
    {
        // Always matches, with slot equal to the index and an empty handle.
        slot = index;
        handle = new byte[0];
        return true;
    }

    /// <summary>
    /// Only delegates to the base.
    /// </summary>
    protected override void Advance(int index)
    {
        base.Advance(index);
    }

    public override void Accept(object handler)
    {
        var scanner = handler as AsciiTextScanner;
        if (scanner != null)
        {
            // Text from the scanner goes into the current entry's text.
            this.currentSink.SetText(scanner.GetResult());
        }
        else
        {
            var valueNode = handler as ValueNode;
            if (valueNode != null)
            {
                // Each value node writes its value into the same current entry and sets the kind
                // to None.
                this.currentSink.SetValue(valueNode.GetValue());
                this.currentSink.SetKind(ConditionKind.None);
            }
        }
        // The base runs after the entry is updated, so it sees the new text or value.
        base.Accept(handler);
    }
}
