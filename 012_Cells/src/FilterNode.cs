/*
 * Abstract two-operand expression node holding left and right operands and a width. The default
 * passes work child first: Rebind and both byte passes process left then right. ParseWithContext
 * counts one position for the operator, while ParseLenient writes the ValueKind byte after the
 * operand bytes. ParseSimple feeds both child results to a ResultFactory from CreateResult. Static
 * factories create the concrete nodes. ResolveReference turns a reference expression into a
 * CalendarInfo by rebuilding its text and the index of the ':' that splits it.
 */
using System.Text;

internal abstract partial class FilterNode : ExpressionNode4
{
    /// <summary>
    /// Zero means none. ElementAt combines new values into it with BitOps2.xxi, and Simplify clears
    /// it. Byte output writes it after both operands; text output writes it between the left
    /// operand and the operator text.
    /// </summary>
    internal int width;

    /// <summary>
    /// Operands are null until bound. IsValid requires both and AppendTo skips a null side, but
    /// Rebind and the parse passes read both without checks.
    /// </summary>
    internal Expression2 left = null;

    internal Expression2 right = null;

    /// <summary>
    /// Called afresh on each ParseSimple; the returned factory receives the two child results.
    /// </summary>
    protected abstract ResultFactory CreateResult();

    /// <summary>
    /// Numeric level compared by the rewrites in RepeatNode.Rebind and ChoiceNode.RebindRange.
    /// </summary>
    public abstract int Precedence();

    public abstract string OperatorText();

    /// <summary>
    /// Each factory returns a new, unbound node.
    /// </summary>
    public static FilterNode CreateOrNode()
    {
        return new cnk();
    }

    public static FilterNode CreateAndNode()
    {
        return new cnq();
    }

    public static FilterNode CreateNotNode()
    {
        return new cnt();
    }

    public static FilterNode CreateGreaterNode()
    {
        return new cnn();
    }

    public static FilterNode CreateRangeNode()
    {
        return new cob();
    }

    public static FilterNode CreateDescendantNode()
    {
        return new MatchNode();
    }

    public static FilterNode CreateChildNode()
    {
        return new AssignNode();
    }

    public static FilterNode CreateStartsNode()
    {
        return new StartsNode();
    }

    public static FilterNode CreateRepeatNode()
    {
        return new RepeatNode(0);
    }

    public static FilterNode CreateContainsNode()
    {
        return new ContainsNode();
    }

    public static FilterNode CreateOptionalNode()
    {
        return new OptionalNode();
    }

    public static FilterNode CreateEqualityNode()
    {
        return new EqualityNode();
    }

    public static FilterNode CreateEndsNode()
    {
        return new EndsNode();
    }

    public static FilterNode CreateConcatNode()
    {
        return new ConcatNode();
    }

    public static FilterNode CreateChoiceNode()
    {
        return new ChoiceNode();
    }

    public static FilterNode CreateMatchNode()
    {
        return new cnz();
    }

    public static FilterNode CreateAssignNode()
    {
        return new cnw();
    }

    /// <summary>
    /// Evaluates both operands first and returns null as soon as either fails, so CreateResult runs
    /// only when both child results exist; ajsh receives the left result and ajsj the right.
    /// </summary>
    public override Cell2 ParseSimple(char[] a, FormulaParser b)
    {
        Cell2 first = this.left.ParseSimple(a, b);
        if (first == null)
        {
            return null;
        }
        Cell2 second = this.right.ParseSimple(a, b);
        if (second == null)
        {
            return null;
        }
        ResultFactory result = this.CreateResult();
        result.ajsh(first);
        result.ajsj(second);
        return result;
    }

    /// <summary>
    /// Always true here, and the rewrites in this document rely on it: they cast to FilterNode
    /// after an IsNullable check.
    /// </summary>
    public override bool IsNullable()
    {
        return true;
    }

    public override bool IsValid()
    {
        if (this.left != null)
        {
            return this.right != null;
        }
        return false;
    }

    /// <summary>
    /// Default reference type; BinaryOperatorNode and ChoiceNode override it with FLAG_VALUE.
    /// </summary>
    public override CellFlags ValueType()
    {
        return CellFlags.FLAG_REF;
    }

    /// <summary>
    /// A missing operand produces a message of two lookups around OperatorText, sent to bkyk; any
    /// other operand is set as right without checks.
    /// </summary>
    public override bool CheckCompatible(Expression2 a, FormulaParser b)
    {
        if (a == null)
        {
            b.bkyk(StringPool.Lookup(-187783014) + this.OperatorText() + StringPool.Lookup(-187750150));
            return false;
        }
        this.right = a;
        return true;
    }

    public override int Width()
    {
        return this.width;
    }

    /// <summary>
    /// A zero argument is a no-op. Otherwise the width is combined rather than replaced, and the
    /// same node is returned, so calls such as new PairNode(...).ElementAt(width) can chain.
    /// </summary>
    public override Expression2 ElementAt(int a)
    {
        if (a != 0)
        {
            this.width = BitOps2.xxi(this.width, a);
        }
        return this;
    }

    public override Expression2 Simplify()
    {
        this.width = 0;
        return this;
    }

    /// <summary>
    /// Children are replaced by what Accept returns, left first, so a transformer can substitute
    /// new nodes.
    /// </summary>
    public override void OnAccepted(Transformer a)
    {
        this.left = this.left.Accept(a);
        this.right = this.right.Accept(a);
    }

    /// <summary>
    /// Rebinds left then right in place and stops at the first null, leaving right untouched when
    /// left fails. Subclasses that restructure the tree override this and may return a different
    /// root.
    /// </summary>
    public override Expression2 Rebind(char[] a, FormulaParser b)
    {
        this.left = this.left.Rebind(a, b);
        if (this.left == null)
        {
            return null;
        }
        this.right = this.right.Rebind(a, b);
        if (this.right == null)
        {
            return null;
        }
        return this;
    }

    public Expression2 GetLeft()
    {
        return this.left;
    }

    public Expression2 GetRight()
    {
        return this.right;
    }

    public void SetLeft(Expression2 a)
    {
        this.left = a;
    }

    public void SetRight(Expression2 a)
    {
        this.right = a;
    }

    /// <summary>
    /// Default binding accepts any operand, null included.
    /// </summary>
    public virtual bool TryBindLeft(Expression2 a, FormulaParser b)
    {
        this.left = a;
        return true;
    }

    public virtual bool TryBindRight(Expression2 a, FormulaParser b)
    {
        this.right = a;
        return true;
    }

    /// <summary>
    /// Postfix counting: both operands, then the width, then one position for the ValueKind byte
    /// that ParseLenient writes at the same point.
    /// </summary>
    public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 d)
    {
        this.left = this.left.ParseWithContext(a, b, d);
        if (this.left == null)
        {
            return null;
        }
        this.right = this.right.ParseWithContext(a, b, d);
        if (this.right == null)
        {
            return null;
        }
        if (this.width != 0)
        {
            BitOps2.xxh(this.width, d);
        }
        d.bvbv++;
        return this;
    }

    /// <summary>
    /// When the caller asks for FLAG_VALUE, the operands are emitted as FLAG_REF (FLAG_ARRAY when
    /// airp is set), and airn goes back to FLAG_VALUE afterwards. Any other airn is passed down
    /// unchanged.
    /// </summary>
    public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
    {
        if (b.airn == CellFlags.FLAG_VALUE)
        {
            // With airo set and airp clear, each operand is rebound before it is emitted. airo is
            // cleared for the rest when the left operand is kind 250 or 251, set for the right
            // operand to whether it is not one of those kinds, and restored to true at the end.
            if (b.airo && !b.airp)
            {
                b.airn = CellFlags.FLAG_REF;
                this.left = this.left.Rebind(a, b);
                if (this.left == null)
                {
                    return null;
                }
                if (this.left.ValueKind() == 251 || this.left.ValueKind() == 250)
                {
                    b.airo = false;
                }
                this.left = this.left.ParseLenient(a, b, e);
                if (this.left == null)
                {
                    return null;
                }
                this.right = this.right.Rebind(a, b);
                if (this.right == null)
                {
                    return null;
                }
                b.airo = (this.right.ValueKind() != 251 && this.right.ValueKind() != 250);
                this.right = this.right.ParseLenient(a, b, e);
                if (this.right == null)
                {
                    return null;
                }
                b.airo = true;
            }
            else
            {
                b.airn = b.airp ? CellFlags.FLAG_ARRAY : CellFlags.FLAG_REF;
                this.left = this.left.ParseLenient(a, b, e);
                if (this.left == null)
                {
                    return null;
                }
                this.right = this.right.ParseLenient(a, b, e);
                if (this.right == null)
                {
                    return null;
                }
            }
            b.airn = CellFlags.FLAG_VALUE;
        }
        else
        {
            this.left = this.left.ParseLenient(a, b, e);
            if (this.left == null)
            {
                return null;
            }
            this.right = this.right.ParseLenient(a, b, e);
            if (this.right == null)
            {
                return null;
            }
        }
        if (this.width != 0)
        {
            BitOps2.xxh(this.width, e, 0);
        }
        // For A op B the buffer ends up holding A's bytes, B's bytes, any width bytes, then this
        // node's ValueKind.
        e.bvbx[e.bvbv++] = this.ValueKind();
        return this;
    }

    /// <summary>
    /// Infix text without parentheses: left, width, operator text, right. A null side is skipped,
    /// so a partly bound node still prints.
    /// </summary>
    public override void AppendToWithContext(char[] a, FormulaParser b, StringBuilder c)
    {
        if (this.left != null)
        {
            this.left.AppendToWithContext(a, b, c);
        }
        if (this.width != 0)
        {
            BitOps2.xxh(this.width, c);
        }
        c.Append(this.OperatorText());
        if (this.right != null)
        {
            this.right.AppendToWithContext(a, b, c);
        }
    }

    /// <summary>
    /// Same layout as AppendToWithContext, without the source buffer or parser.
    /// </summary>
    public override void AppendTo(StringBuilder a)
    {
        if (this.left != null)
        {
            this.left.AppendTo(a);
        }
        if (this.width != 0)
        {
            BitOps2.xxh(this.width, a);
        }
        a.Append(this.OperatorText());
        if (this.right != null)
        {
            this.right.AppendTo(a);
        }
    }

    /// <summary>
    /// The parser looks up the rebuilt text together with the index of the splitting ':', or -1
    /// when there is none. e matters only for tokens, where it allows a split at the last ':'.
    /// </summary>
    internal static CalendarInfo ResolveReference(Expression2 a, char[] b, FormulaParser d, bool e)
    {
        switch (a.ValueKind())
        {
            case 22:
                return d.GetSameSheetReference(false);
            // Joins both sides as left ':' right. With HasAlternateDelimiter, leading '$'
            // characters are stripped from each side: one '$' alone, or a whole run starting with
            // '$$'. For example, '$$A' and '$B' give 'A:B' with split 1. A side made only of '$'
            // is dropped along with the ':', and the split becomes -1.
            case 17:
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    ((FilterNode)a).left.AppendToWithContext(b, d, stringBuilder);
                    int num;
                    if (d.HasAlternateDelimiter && stringBuilder[0] == '$')
                    {
                        num = 1;
                        if (stringBuilder.Length > 1 && stringBuilder[1] == '$')
                        {
                            num = 2;
                            while (num < stringBuilder.Length && stringBuilder[num] == '$')
                            {
                                num++;
                            }
                        }
                        if (num == stringBuilder.Length)
                        {
                            stringBuilder.Length = 0;
                            num = -1;
                        }
                        else
                        {
                            stringBuilder.Remove(0, num);
                            num = stringBuilder.Length;
                            stringBuilder.Append(':');
                        }
                    }
                    else
                    {
                        num = stringBuilder.Length;
                        stringBuilder.Append(':');
                    }
                    ((FilterNode)a).right.AppendToWithContext(b, d, stringBuilder);
                    if (d.HasAlternateDelimiter && stringBuilder[num + 1] == '$')
                    {
                        int num2 = num + 2;
                        if (stringBuilder.Length > num2 && stringBuilder[num2] == '$')
                        {
                            num2++;
                            while (num2 < stringBuilder.Length && stringBuilder[num2] == '$')
                            {
                                num2++;
                            }
                        }
                        if (num2 == stringBuilder.Length)
                        {
                            stringBuilder.Length = num;
                            num = -1;
                        }
                        else
                        {
                            stringBuilder.Remove(num + 1, num2 - num - 1);
                        }
                    }
                    string arg = stringBuilder.ToString();
                    return d.GetReferenceByName(arg, num, false);
                }
            // Applies the same '$' stripping to a token and returns null when the token is all
            // '$'. A token with Text goes to GetExternalReference; otherwise the encoded text is
            // tried in the cache before a split is computed.
            case byte.MaxValue:
                {
                    Token token = (Token)a;
                    if (d.HasAlternateDelimiter && token.CharAt(b, 0) == '$')
                    {
                        int num3 = token.Length();
                        int num4 = 1;
                        if (num3 > 1 && token.CharAt(b, 1) == '$')
                        {
                            num4 = 2;
                            while (num4 < num3 && token.CharAt(b, num4) == '$')
                            {
                                num4++;
                            }
                        }
                        if (num4 == num3)
                        {
                            return null;
                        }
                        token = Token.Create(token.GetWidth(), token.Substring(b, num4));
                    }
                    string text = token.Text(b);
                    if (text != null)
                    {
                        return d.GetExternalReference(text, false);
                    }
                    text = token.Encode(b);
                    CalendarInfo cached = d.GetCachedReference(text);
                    if (cached != null)
                    {
                        return cached;
                    }
                    // A ']' that is neither first nor among the last two characters makes the
                    // split the first ':' at least two past it, so 'ab]c:d' splits at 4. Without
                    // such a ']', airs returns an aedp result at once. Otherwise e allows a split
                    // at the last ':' unless '/' or '\\' follows it, and without e there is no
                    // split.
                    int num6 = text.LastIndexOf(']');
                    if (num6 > 0 && num6 < text.Length - 2)
                    {
                        num6 = text.IndexOf(':', num6 + 2);
                    }
                    else if (d.airs)
                    {
                        return CalendarInfo.aedp(text, d.Locale.bcwr(), text, text);
                    }
                    else if (e)
                    {
                        num6 = text.LastIndexOf(':');
                        if (num6 > 0 && num6 < text.Length - 1)
                        {
                            char c = text[num6 + 1];
                            if (c == '/' || c == '\\')
                            {
                                num6 = -1;
                            }
                        }
                    }
                    else
                    {
                        num6 = -1;
                    }
                    // A '$' right after the split is removed, and the cache is checked again
                    // before the name lookup.
                    if (d.HasAlternateDelimiter && num6 > 0 && text[num6 + 1] == '$')
                    {
                        text = text.Substring(0, num6 + 1) + text.Substring(num6 + 2);
                        cached = d.GetCachedReference(text);
                        if (cached != null)
                        {
                            return cached;
                        }
                    }
                    return d.GetReferenceByName(text, num6, false);
                }
            // Rebuilds the nht() text, then '[', the nhu() text and ']', skipping null parts. With
            // no nhv() part there is no split. A kind-17 part adds left ':' right and splits
            // there. Any other part is appended and split at its last ':' only when that index
            // exceeds the prefix length and no '/' or '\\' follows it.
            case 253:
            {
                BracketedRef bracketed = (BracketedRef)a;
                StringBuilder stringBuilder2 = new StringBuilder();
                Expression2 part = bracketed.nht();
                if (part != null)
                {
                    part.AppendToWithContext(b, d, stringBuilder2);
                }
                stringBuilder2.Append('[');
                part = bracketed.nhu();
                if (part != null)
                {
                    part.AppendToWithContext(b, d, stringBuilder2);
                }
                stringBuilder2.Append(']');
                part = bracketed.nhv();
                if (part == null)
                {
                    return d.GetReferenceByName(stringBuilder2.ToString(), -1, false);
                }
                if (part.ValueKind() == 17)
                {
                    ((FilterNode)part).left.AppendToWithContext(b, d, stringBuilder2);
                    int num7 = stringBuilder2.Length;
                    stringBuilder2.Append(':');
                    ((FilterNode)part).right.AppendToWithContext(b, d, stringBuilder2);
                    string text2 = stringBuilder2.ToString();
                    return d.GetReferenceByName(text2, num7, false);
                }
                int length = stringBuilder2.Length;
                part.AppendToWithContext(b, d, stringBuilder2);
                string text3 = stringBuilder2.ToString();
                int num8 = text3.LastIndexOf(':');
                if (num8 <= length)
                {
                    num8 = -1;
                }
                else if (num8 < text3.Length - 1)
                {
                    char c2 = text3[num8 + 1];
                    if (c2 == '/' || c2 == '\\')
                    {
                        num8 = -1;
                    }
                }
                string text4 = stringBuilder2.ToString();
                return d.GetReferenceByName(text4, num8, false);
            }
            // Kind 28 resolves a fixed looked-up name with no split.
            case 28:
                {
                    string text = StringPool.Lookup(-187722323);
                    int arg = -1;
                    return d.GetReferenceByName(text, arg, false);
                }
            // Any other kind is looked up by its own text, with no split.
            default:
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    a.AppendToWithContext(b, d, stringBuilder2);
                    string text = stringBuilder2.ToString();
                    int arg = -1;
                    return d.GetReferenceByName(text, arg, false);
                }
        }
    }
}
