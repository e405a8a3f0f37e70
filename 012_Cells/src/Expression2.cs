/*
 * Expression node contract: it reports nullability, validity and constness, renders into a
 * StringBuilder, re-parses or rebinds against a FormulaParser over a char array, and exposes child
 * nodes through Width and ElementAt.
 */
using System.Text;

internal interface Expression2 : IEvaluable
{
    bool IsNullable();
    bool IsValid();
    bool IsConstant();
    bool CheckCompatible(Expression2 other, FormulaParser parser);
    void AppendTo(StringBuilder builder);
    void AppendToWithContext(char[] text, FormulaParser parser, StringBuilder builder);
    Expression2 Rebind(char[] text, FormulaParser parser);
    Expression2 ParseWithContext(char[] text, FormulaParser parser, ByteWriter2 writer);
    Expression2 ParseLenient(char[] text, FormulaParser parser, ByteWriter2 writer);
    Cell2 ParseSimple(char[] text, FormulaParser parser);
    int Width();
    Expression2 ElementAt(int index);
    Expression2 Simplify();
    /// <summary>
    /// Accept takes a Transformer and returns an Expression2; OnAccepted is a separate hook that
    /// receives the same Transformer.
    /// </summary>
    Expression2 Accept(Transformer transformer);
    void OnAccepted(Transformer transformer);
}
