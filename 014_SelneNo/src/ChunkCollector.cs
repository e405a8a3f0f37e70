/*
 * Sets up a fixed set of child readers over the options' data and gathers what they report into a
 * shared ValueHolder3 state and a stack of doubles. The constructor sets the byte patterns and the
 * child list. ResetState must run before parsing, because it is what first creates the state and
 * the stack. Handle receives a child object, copies that child's text or value into the state,
 * tags it with a CompressionMode4 source, and then passes the child on to the base handler.
 * Numbers are also pushed onto the stack, which other code can reach through GetStack.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class ChunkCollector : ExceptionWrappingBase, IDoubleStack
{
    /// <summary>
    /// Stays null until ResetState or SetState assigns it. Handle dereferences it on every branch,
    /// so calling Handle first throws NullReferenceException.
    /// </summary>
    private ValueHolder3 state;
    /// <summary>
    /// Also null until ResetState or SetStack runs. The NumericTokenReader branch of Handle pushes
    /// onto it through GetStack.
    /// </summary>
    private Stack<double> doubleStack;

    public ChunkCollector(CodecOptions a, ExceptionWrappingBase b, bool c, bool g) : base(a, b)
    {
        // secondaryPatterns gets one pattern and primaryPatterns gets nine. Each pattern is the
        // ASCII bytes of a table string, and Encoding.ASCII turns any non-ASCII character into
        // '?'.
        secondaryPatterns = new[] {Encoding.ASCII.GetBytes(StringTable.GetString(1522870010))};
        primaryPatterns = new byte[][]
        {
            Encoding.ASCII.GetBytes(StringTable.GetString(1522940271)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522878715)), Encoding.ASCII.GetBytes(StringTable.GetString(1522878701)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522879340)), Encoding.ASCII.GetBytes(StringTable.GetString(1522879322)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522882995)), Encoding.ASCII.GetBytes(StringTable.GetString(1522882981)),
            Encoding.ASCII.GetBytes(StringTable.GetString(1522883015)), Encoding.ASCII.GetBytes(StringTable.GetString(1522883017))
        };
        // The order of the children is fixed here. ResetState casts index 0 to TokenCollector, so
        // TokenCollector must stay first.
        List<BytePatternNode> l = new List<BytePatternNode>();
        l.Add(new TokenCollector(this, a.GetData()));
        l.Add(new ResultTokenReader(a, this));
        l.Add(new BracedTextParser(this, a.GetData()));
        l.Add(new TextSpanScanner(this, a.GetData()));
        l.Add(new DelimitedTextReader(this, a.GetData()));
        l.Add(new ItemListWriter(a, this));
        l.Add(new AsciiTextReader(this, a.GetData()));
        l.Add(new NumericTokenReader(this, a.GetData()));
        // ItemCollector is added only when c is true, and g is passed to it. When c is false there
        // are nine children instead of ten, and AsciiTokenFilter sits one index lower.
        if (c)
            l.Add(new ItemCollector(a, this,g));
        
        l.Add(new AsciiTokenFilter(this, a.GetData()));
        SetChildren(l.ToArray());
    }

    public ValueHolder3 GetState()
    {
        return state;
    }

    public void SetState(ValueHolder3 a)
    {
        state = a;
    }


    [System.Runtime.CompilerServices.SpecialName]
    public Stack<double> GetStack()
    {
        return doubleStack;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStack(Stack<double> a)
    {
        doubleStack = a;
    }

    /// <summary>
    /// The state and the stack are replaced first, then the first child is turned back on, and only
    /// then does the base reset run.
    /// </summary>
    public override void ResetState()
    {
        state = new ValueHolder3();
        doubleStack = new Stack<double>();
        ((TokenCollector) GetChildren()[0]).SetEnabled(true);
        base.ResetState();
    }

    protected override void AdvanceCounter(int a)
    {
        base.AdvanceCounter(a);
    }

    /// <summary>
    /// The type tests run in order and the first match wins. The TokenCollector branch sets only
    /// the label and leaves the source alone. An object that matches none of the tests leaves the
    /// state unchanged but still reaches base.Handle.
    /// </summary>
    public override void Handle(object a)
    {
        if (a is TokenCollector)
        {
            state.SetLabel(((TokenCollector) a).GetText());
        }
        else if (a is AsciiTextReader)
        {
            state.SetPayload(((AsciiTextReader) a).GetText());
            state.SetSource(CompressionMode4.ClosePicture);
        }
        else if (a is DelimitedTextReader)
        {
            state.SetPayload(((DelimitedTextReader) a).GetText());
            state.SetSource(CompressionMode4.ClosePicture);
        }
        else if (a is AsciiTokenFilter)
        {
            state.SetPayload(((AsciiTokenFilter) a).GetText());
            state.SetSource(CompressionMode4.ClosePicture);
        }
        else if (a is BracedTextParser)
        {
            state.SetPayload(((BracedTextParser) a).GetText());
            state.SetSource(CompressionMode4.VdcAndIntegerPrecision);
        }
        else if (a is TextSpanScanner)
        {
            state.SetPayload(((TextSpanScanner)a).GetCapturedText());
            state.SetSource(CompressionMode4.VdcAndIntegerPrecision);
        }
        else if (a is NumericTokenReader)
        {
            var obj = (NumericTokenReader)a;
            state.SetPayload(obj.GetParsedValue());
            state.SetSource(CompressionMode4.MetafileVersion);
            GetStack().Push(obj.GetParsedValue());
            // The label holds whatever the last TokenCollector reported until another one replaces
            // it, so every number read after the matching label resets the level. The int cast
            // truncates toward zero: 6.7 gives 6 and -1.5 gives -1.
            if (state.GetLabel() == StringTable.GetString(1522879287))
            {
                GetOwner2().SetCompressionLevel((int) obj.GetParsedValue());
            }
        }
        else if (a is ItemListWriter)
        {
            state.SetPayload(((ItemListWriter) a).GetItems());
            state.SetSource(CompressionMode4.FontList);
        }
        else if (a is ItemCollector)
        {
            state.SetPayload(((ItemCollector) a).GetCollection());
            state.SetSource(CompressionMode4.CharacterSet);
        }
        else if (a is ResultTokenReader)
        {
            state.SetPayload(((ResultTokenReader)a).GetResult());
            state.SetSource(CompressionMode4.VdcType);
        }
        

        // Runs after the state is updated, so the base handler sees this child's payload.
        base.Handle(a);
    }
}
