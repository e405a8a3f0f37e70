/*
 * Collects the results of a fixed set of token handlers into one operand entry and a stack of
 * numbers. The constructor registers the handlers, adding a call handler only on request, with a
 * close-path handler always last. Initialize must run before any Record call: it creates a fresh
 * operand entry and value stack and activates the name parser. Record then receives each finished
 * handler, appends its value with a matching element flag, and for numbers also pushes onto the
 * stack, before passing the handler on to the base node.
 */
using System.Collections.Generic;

/// <summary>
/// Node that collects the operands and numeric values produced by its token handlers.
/// </summary>
internal sealed class ChildItem2 : BaseNode, IStackHolder
{
    /// <summary>
    /// The collected operands.
    /// </summary>
    private EntryItem2 operands;

    /// <summary>
    /// The stack of parsed numeric values.
    /// </summary>
    private Stack<double> valueStack;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChildItem2"/> class.
    /// </summary>
    /// <param name="options">The options shared by the handlers.</param>
    /// <param name="parent">The parent node.</param>
    /// <param name="includeCalls">Whether a call handler is registered.</param>
    /// <param name="callOption">The option passed to the call handler.</param>
    public ChildItem2(PixelBufferOptions options, BaseNode parent, bool includeCalls, bool callOption)
        : base(options, parent)
    {
        this.extensionSignatures = new byte[][] { System.Text.Encoding.ASCII.GetBytes("TRUEVISION-XFILE.") };
        this.matchSign = new byte[][]
        {
            System.Text.Encoding.ASCII.GetBytes("PP\0\0"),
            System.Text.Encoding.ASCII.GetBytes("QQ\0\0"),
            System.Text.Encoding.ASCII.GetBytes("RR\0\0"),
            System.Text.Encoding.ASCII.GetBytes("SS\0\0"),
            System.Text.Encoding.ASCII.GetBytes("TT\0\0"),
            System.Text.Encoding.ASCII.GetBytes("UU\0\0"),
            System.Text.Encoding.ASCII.GetBytes("VV\0\0"),
            System.Text.Encoding.ASCII.GetBytes("WW\0\0"),
            System.Text.Encoding.ASCII.GetBytes("XX\0\0")
        };

        // Initialize casts handler 0 to NamedTokenParser, so that entry must stay first in this
        // list; moving it would make that cast throw InvalidCastException.
        var components = new List<FilterNode>()
        {
            new NamedTokenParser(this, options.GetData()),
            new AsciiDelimiterReader(options, this),
            new BracedTextReader(this, options.GetData()),
            new RealOperation(this, options.GetData()),
            new ExpressionTokenScanner(this, options.GetData()),
            new TreeNodeWriter(options, this),
            new AsciiStringReader(this, options.GetData()),
            new NumberScanner(this, options.GetData())
        };

        // CallOperation is registered only when includeCalls is set, and then it comes after the
        // eight fixed handlers and before ClosePathOperation.
        if (includeCalls)
        {
            components.Add(new CallOperation(options, this, callOption));
        }

        // ClosePathOperation is added last whether or not calls are included.
        components.Add(new ClosePathOperation(this, options.GetData()));

        this.RegisterAll(components.ToArray());
    }

    /// <summary>
    /// Gets the collected operands.
    /// </summary>
    /// <returns>The operands.</returns>
    public EntryItem2 Operands()
    {
        return this.operands;
    }

    /// <summary>
    /// Sets the collected operands.
    /// </summary>
    /// <param name="value">The operands.</param>
    public void Operands(EntryItem2 value)
    {
        this.operands = value;
    }

    /// <summary>
    /// Gets or sets the stack of parsed numeric values.
    /// </summary>
    public Stack<double> ValueStack
    {
        get
        {
            return this.valueStack;
        }

        set
        {
            this.valueStack = value;
        }
    }

    /// <inheritdoc />
    public override void Initialize()
    {
        // Fresh containers replace any from an earlier run; Record must not be called before this,
        // since with null operands or stack it would throw NullReferenceException.
        this.operands = new EntryItem2();
        this.valueStack = new Stack<double>();
        ((NamedTokenParser)this.GetHandlers()[0]).SetActive(true);
        // The base runs only after the containers exist and the name parser is active.
        base.Initialize();
    }

    /// <inheritdoc />
    protected override void Initialize(int value)
    {
        base.Initialize(value);
    }

    /// <inheritdoc />
    public override void Record(object component)
    {
        // Dispatches on the concrete handler type. Every branch except the name one appends one
        // value and then one flag, so values and flags grow in step; the name parser instead sets
        // the entry's name.
        if (component is NamedTokenParser nameParser)
        {
            this.operands.SetName(nameParser.GetParsedText());
        }
        else if (component is AsciiStringReader stringReader)
        {
            this.operands.AddValue(stringReader.GetText());
            this.operands.AddFlag(ElementFlag.Text);
        }
        else if (component is ExpressionTokenScanner expressionScanner)
        {
            this.operands.AddValue(expressionScanner.CapturedText);
            this.operands.AddFlag(ElementFlag.Text);
        }
        else if (component is ClosePathOperation closePath)
        {
            this.operands.AddValue(closePath.GetValue());
            this.operands.AddFlag(ElementFlag.Text);
        }
        else if (component is BracedTextReader bracedReader)
        {
            this.operands.AddValue(bracedReader.Text);
            this.operands.AddFlag(ElementFlag.Block);
        }
        else if (component is RealOperation realOperation)
        {
            this.operands.AddValue(realOperation.Text);
            this.operands.AddFlag(ElementFlag.Block);
        }
        else if (component is NumberScanner numberScanner)
        {
            this.operands.AddValue(numberScanner.GetParsedValue());
            this.operands.AddFlag(ElementFlag.Number);
            // The same number is also pushed, so after parsing 1 then 2 the stack top is 2.
            this.ValueStack.Push(numberScanner.GetParsedValue());
            // When the entry's name equals one decoded constant, the number also sets the
            // context's bits per channel, truncated by the int cast: 8.0 gives 8 and 7.9 gives 7.
            if (this.operands.GetName() == StringTable.DecodeString(2109581543))
            {
                this.GetContext().SetBitsPerChannel((int)numberScanner.GetParsedValue());
            }
        }
        else if (component is TreeNodeWriter treeWriter)
        {
            this.operands.AddValue(treeWriter.GetBuffer());
            this.operands.AddFlag(ElementFlag.Tree);
        }
        else if (component is CallOperation callOperation)
        {
            this.operands.AddValue(callOperation.GetValue());
            this.operands.AddFlag(ElementFlag.Call);
        }
        else if (component is AsciiDelimiterReader delimiterReader)
        {
            this.operands.AddValue(delimiterReader.GetResultBytes());
            this.operands.AddFlag(ElementFlag.Binary);
        }

        // The base node sees every component, including types that match none of the branches.
        base.Record(component);
    }
}
