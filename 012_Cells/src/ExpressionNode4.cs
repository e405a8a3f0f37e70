/*
 * Abstract base for IEvaluable expression nodes. Subclasses supply the value kind and type, three
 * parse entry points, child access through Width and ElementAt, simplification and text output.
 * The virtual defaults describe a plain node: not nullable, valid, not constant, and returned
 * unchanged by Rebind.
 */
using System.Text;

internal abstract class ExpressionNode4 : Expression2, IEvaluable
{
    public abstract byte ValueKind { get; }

    public abstract CellFlags ValueType { get; }

    public abstract Expression2 ParseWithContext(char[] text, FormulaParser parser, ByteWriter2 output);

    public abstract Expression2 ParseLenient(char[] text, FormulaParser parser, ByteWriter2 output);

    public abstract Cell2 ParseSimple(char[] text, FormulaParser parser);

    public abstract int Width { get; }

    public abstract Expression2 ElementAt(int index);

    public abstract Expression2 Simplify();

    public abstract void AppendTo(StringBuilder builder);

    public abstract void AppendToWithContext(char[] text, FormulaParser parser, StringBuilder builder);

    public virtual bool IsNullable
    {
        get { return false; }
    }

    public virtual bool IsValid
    {
        get { return true; }
    }

    public virtual bool IsConstant
    {
        get { return false; }
    }

    public virtual Expression2 Rebind(char[] text, FormulaParser parser)
    {
        return this;
    }

    /// <summary>
    /// Reports a pooled error through the parser and answers false unless a subclass overrides it.
    /// </summary>
    public virtual bool CheckCompatible(Expression2 other, FormulaParser parser)
    {
        parser.ReportError(StringPool.Lookup(-187801035));
        return false;
    }

    /// <summary>
    /// At a nonzero level the node only runs OnAccepted and returns itself; at level 0 the
    /// transformer's Apply gives the result.
    /// </summary>
    public virtual Expression2 Accept(Transformer transformer)
    {
        if (transformer.Level != 0)
        {
            OnAccepted(transformer);
            return this;
        }
        return transformer.Apply(this);
    }

    public virtual void OnAccepted(Transformer transformer)
    {
    }
}
